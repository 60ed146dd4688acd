/*
 * Instantiates the first ModelsAssets model that matches the given fraction and sex, under
 * rootModel with zero local position and rotation. It then sets the model's CharacterModel to its
 * normal state with the attack-radius effect off. Returns null when no entry matches, and assumes
 * the matched model carries a CharacterModel.
 */
using static Assets.AR_RPG.Scripts.GameEnums;
using Assets.AR_RPG.Scripts.Map3d.Objects.Character;
using Assets.AR_RPG.Scripts.Utils.Asset;
using UnityEngine;

public class CreateModelByAsset : MonoBehaviour
{
    [SerializeField]
    private ModelsAssets modelsAssets;


    public CharacterModel CreateModel(Fraction fraction, Sex sex, Transform rootModel)
    {
        foreach (var model in this.modelsAssets.models)
        {
            if (model.fraction== fraction && model.sex==sex)
            {
                var modelTransform= Instantiate(model.transform, rootModel);
                // Makes the copy active even if the source model is inactive.
                modelTransform.gameObject.SetActive(true);
                modelTransform.localPosition = new Vector3(0, 0, 0);
                modelTransform.localRotation = Quaternion.Euler(0, 0, 0);

               var characterModel= modelTransform.GetComponent<CharacterModel>();
                characterModel.SetNormalModel();
                characterModel.DisableRadiusAttackEffect();
                return characterModel;
            }
        }
        return null;
    }
}
