/*
 * Each frame creates two fresh CopyClass objects, all fields null, and passes them to
 * ClassUtils.UpdateFieldsIfNotNull.
 */
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

public class TestCopyClass : MonoBehaviour
{
    [System.Serializable]
    public class CopyClass
    {
        public int? a;
        public string str;

        public int? refA;
    }

    public CopyClass test;

    public CopyClass test2;

    void Start()
    {

    }

    void Update()
    {
        test = new CopyClass();
        test2 = new CopyClass();

        ClassUtils.UpdateFieldsIfNotNull(test, test2);
    }
}
