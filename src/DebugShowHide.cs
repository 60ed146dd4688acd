/*
 * Cycles a pair of debug button groups through four display states each time a button is pressed.
 * The static indexShow keeps the current state across instances and scene loads, and Start
 * reapplies it.
 */
using UnityEngine;

public class DebugShowHide : MonoBehaviour
{
    public Transform rootButtonAutoruzation;
    public Transform rootButtonControll;

    /// <summary>
    /// States: 1 authorization buttons, 2 control buttons, 3 both, 4 none; it starts at 4.
    /// </summary>
    static public int indexShow = 4;
    public void HideAllButtons()
    {
        rootButtonAutoruzation.gameObject.SetActive(false);
        rootButtonControll.gameObject.SetActive(false);


    }

    public void OnPressButton()
    {
        // Hiding both groups first makes states 1 and 2 show exactly one group.
        HideAllButtons();
        indexShow += 1;
        // Wraps 4 back to 1, so presses run 1, 2, 3, 4, 1.
        if (indexShow > 4)
        {
            indexShow = 1;
        }

        SetIndex(indexShow);
    }


    public void SetIndex(int index)
    {
        switch (indexShow)
        {

            case 1:
                {
                    rootButtonAutoruzation.gameObject.SetActive(true);
                }
                break;
            case 2:
                {
                    rootButtonControll.gameObject.SetActive(true);
                }
                break;
            case 3:
                {
                    rootButtonAutoruzation.gameObject.SetActive(true);
                    rootButtonControll.gameObject.SetActive(true);
                }
                break;
            case 4:
                {
                    HideAllButtons();
                }
                break;


        }
    }

    void Start()
    {
        SetIndex(indexShow);
    }
}
