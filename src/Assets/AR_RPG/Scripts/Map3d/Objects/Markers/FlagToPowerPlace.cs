/*
 * Colours a power place's flag after the fraction of its first keeper, setting both the flag mesh
 * material and the UI flag images. The last fraction shown is remembered. SetEarlierFlag can
 * reapply it, and ResetFlag forgets it and returns to the default material with the images hidden.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Map3d.Objects.Markers
{
    public class FlagToPowerPlace : MonoBehaviour
    {
        public Material defaultMaterial;
        public MeshRenderer[] flagMeshRenderers;
        public Image[] imageFlags;
        public FlagToFraction[] flags;

        private GameEnums.Fraction? fractionSet;

        /// <summary>
        /// Null info changes nothing. With no keepers the default look is shown, but the remembered
        /// fraction is kept.
        /// </summary>
        public void UpdateFlag(PlaceInfo placeInfo)
        {
            if (placeInfo != null)
            {
                if (placeInfo.keepers.Length > 0)
                {
                    SetFlag(placeInfo.keepers[0].fraction);
                }
                else
                {
                    SetMaterial(defaultMaterial);
                    SetImage(null);
                }
            }
        }

        public void ResetFlag()
        {
            fractionSet = null;
            SetEarlierFlag();
        }

        public void SetEarlierFlag()
        {
            if (fractionSet != null)
            {
                SetFlag(fractionSet.Value);
            }
            else
            {
                SetMaterial(defaultMaterial);
                SetImage(null);
            }
        }

        /// <summary>
        /// The fraction is remembered even if no FlagToFraction entry matches; in that case the
        /// current material and images stay as they are.
        /// </summary>
        private void SetFlag(GameEnums.Fraction fraction)
        {
            fractionSet = fraction;

            var flagToFraction = flags.FirstOrDefault(x => x.fraction == fraction);

            if (flagToFraction != null)
            {
                SetMaterial(flagToFraction.material);
                SetImage(flagToFraction.flagSprite);
            }
        }

        private void SetMaterial(Material material)
        {
            PrettyJson.ForEach(flagMeshRenderers, (x) => { x.material = material; });
        }

        /// <summary>
        /// A null sprite hides every image; otherwise each image gets the sprite and is shown.
        /// </summary>
        private void SetImage(Sprite sprite)
        {
            if (sprite == null)
            {
                PrettyJson.ForEach(imageFlags, x => { x.enabled = false; });
            }
            else
            {
                if (imageFlags != null)
                {
                    PrettyJson.ForEach(imageFlags, (image) =>
                    {
                        image.sprite = sprite;
                        image.enabled = true;
                    });
                }
            }
        }

        /// <summary>
        /// Inspector-set pairing of a fraction with its flag material and sprite; the first entry
        /// for a fraction wins.
        /// </summary>
        [System.Serializable]
        public class FlagToFraction
        {
            public Material material;
            public Sprite flagSprite;
            public GameEnums.Fraction fraction;
        }
    }
}
