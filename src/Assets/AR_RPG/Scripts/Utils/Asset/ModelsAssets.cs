/*
 * Holds character model configurations and lazily builds one inactive CharacterModel per
 * configuration entry from a shared prefab. The first read of models with no built array creates a
 * root object, clones shareModelPref under it for each entry, copies sex, fraction, model prefab,
 * sound clips and attack-effect color onto the clone, and caches the resulting array.
 */
using Assets.AR_RPG.Scripts.Map3d.Objects.Character;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.NewMap;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils.Asset {
    public class ModelsAssets : ScriptableObject {
        /// <summary>
        /// Not serialized, so the built clones are never saved into the asset and are created at
        /// runtime.
        /// </summary>
        [System.NonSerialized]
        CharacterModel[] _models;
        public CharacterModel[] models {
            get {
                if (_models == null || _models.Length==0) {
                    _models = CreateModels();
                }
                return _models;
            }
        }

        private CharacterModel[] CreateModels() {
            // DontDestroyOnLoad keeps the root and its clones alive across scene loads.
            GameObject modelsRoot = new GameObject("ShareModels");
            DontDestroyOnLoad(modelsRoot);
            System.Collections.Generic.List<CharacterModel> modelList = new System.Collections.Generic.List<CharacterModel>();
            foreach (ModelConfigurationAsset v in modelsAssets) {
                Transform model = Instantiate(shareModelPref);
                model.parent = modelsRoot.transform;
                CharacterModel characterModel = model.GetComponent<CharacterModel>();
                // Each clone is deactivated before it is configured.
                characterModel.gameObject.SetActive(false);
                characterModel.sex = v.sex;
                characterModel.fraction = v.fraction;
                characterModel.gameObject.name = characterModel.GetName();
                characterModel.normalModelPrefab = v.normalModelPrefab;
                characterModel.soundCharacter.soundClips = v.soundClips;
                characterModel.colorRadiusAttackEffect = v.colorRadiusAttackEffect;

                modelList.Add(characterModel);
            }
            return modelList.ToArray();
        }

        public StashMarker[] stashModels;

        public ModelConfigurationAsset[] modelsAssets;


        public Transform shareModelPref;
    }
}
