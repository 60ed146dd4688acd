/*
 * Shows the chosen fraction on the creation screen. A fraction key sets a localization term and an
 * index into models, and the model for that index and the current gender is instantiated under
 * model3D. Fraction and gender are stored separately, so changing either one rebuilds the model
 * and keeps the other unchanged.
 */
using I2.Loc;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UserData
{
    public class FractionDescription : MonoBehaviour
    {
        [Serializable]
        public class FractionModel
        {
            public GameObject male;
            public GameObject female;
        }

        public GameObject model3D;
        public FractionModel[] models;
        public Localize description;
        public InputField name;

        private int idFraction;
        private Animator m_animator;
        private bool isMale = true;

        void OnEnable()
        {
            // Pre-fills an empty name field with UserInfo.gameCenterName each time the object is
            // enabled.
            if (name.text.Length == 0)
            {
                name.text = UserInfo.gameCenterName;
            }
        }
        public void SetNewDecription(string nameFraction)
        {
            // Maps keys to indices 0 to 3, so models needs at least four entries in this order; an
            // unknown key only logs and keeps the current model.
            switch (nameFraction)
            {
                case "hunter":
                    SetDecription("FractionDescription/hunter", 0);
                    break;
                case "witch":
                    SetDecription("FractionDescription/witch", 1);
                    break;
                case "vampire":
                    SetDecription("FractionDescription/vampire", 2);
                    break;
                case "werewolf":
                    SetDecription("FractionDescription/werewolf", 3);
                    break;

                default:
                    Console.WriteLine("Unknown Farction");
                    break;
            }
        }

        private void SetDecription(string term, int id)
        {
            description.SetTerm(term);
            idFraction = id;
            InitModel(isMale);
        }

        public void CallWelcome()
        {
            // m_animator comes from the last InitModel call and is null before any model exists.
            m_animator.SetTrigger("welcome");
        }

        public void InitModel(bool gender)
        {
            isMale = gender;
            foreach (Transform child in model3D.transform)
            {
                // Destroy is deferred to the end of the frame, so old children still exist while
                // the new model is added.
                GameObject.Destroy(child.gameObject);
            }

            GameObject model;
            if (isMale)
            {
                model = GameObject.Instantiate(models[idFraction].male);
            }
            else
            {
                model = GameObject.Instantiate(models[idFraction].female);
            }

            model.transform.SetParent(model3D.transform);
            model.transform.localPosition = Vector3.zero;
            model.transform.localRotation = Quaternion.Euler(0, -180, 0);
            model.transform.localScale = new Vector3(1, 1, 1);

            m_animator = model.GetComponent<Animator>();
        }
    }
}
