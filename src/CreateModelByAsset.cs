using static Assets.AR_RPG.Scripts.GameEnums;
using Assets.AR_RPG.Scripts.Map3d.Objects.Character;
using Assets.AR_RPG.Scripts.Utils.Asset;
using UnityEngine;

/// <summary>
/// Spawns the first model that matches faction and sex, reset to the parent's origin.
/// </summary>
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
                // Activated explicitly, so a prefab stored inactive still shows up.
                var obj= Instantiate(model.transform, rootModel);
                obj.gameObject.SetActive(true);
                obj.localPosition = new Vector3(0, 0, 0);
                obj.localRotation = Quaternion.Euler(0, 0, 0);

               // The prefab must carry a CharacterModel, or the calls that follow fail.
               var c= obj.GetComponent<CharacterModel>();
                c.SetNormalModel();
                c.DisableRadiusAttackEffect();
                return c;
            }
        }
        // Returns null when no model matches the faction and sex.
        return null;
    }
}
