/*
 * Instantiates the first serialized prefab whose fraction and sex both match, under root with zero
 * local position and rotation. It activates the copy and returns its transform, or null when no
 * entry matches.
 */
using static Assets.AR_RPG.Scripts.GameEnums;
using UnityEngine;

public class LabyrinthModelsCollection : MonoBehaviour
{
    [SerializeField]
    private Model[] models;

    public Transform CreateModel(Fraction fraction, Sex sex, Transform root)
    {
        foreach (var model in this.models)
        {
            if (model.fraction == fraction && model.sex == sex)
            {
                var modelInstance = Instantiate(model.prefab, root);
                modelInstance.gameObject.SetActive(true);
                modelInstance.localPosition = new Vector3(0, 0, 0);
                modelInstance.localRotation = Quaternion.Euler(0, 0, 0);
                return modelInstance;
            }
        }
        return null;
    }

    /// <summary>
    /// One entry pairing a prefab with a fraction and a sex; being serializable lets the array be
    /// filled in the Inspector.
    /// </summary>
    [System.Serializable]
    public class Model
    {
        public Transform prefab;


        public Fraction fraction;
        public Sex sex;
    }
}
