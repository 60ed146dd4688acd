/*
 * Controls the player in the labyrinth scene. It places the character at a saved or start
 * position, builds its model from character stats, and lets the player use objects met through a
 * trigger. Entering a LabyrinthObject stores it in usingObject, and enables the use button when
 * the current character may use it. Attacks, chest unlocking and opening, and gate opening go
 * through NetworkCommands, and loot from the replies is shown in windowCacheSuccess. Before an
 * attack the position is saved through LabyrinthController, and the next placement restores it and
 * clears it.
 */
using System;
using System.Linq;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.DataFromApi;
using static Assets.AR_RPG.Scripts.GameEnums;
using Assets.AR_RPG.Scripts.Map3d.Objects.Character;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Utils;
using Assets.Labyrinth.Scripts.Labyrinth.Objects;
using Assets.NetworkApi.Scripts.Api;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Scripts;
using static ServerTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LabyrinthPlayer : MonoBehaviour
{
    [SerializeField] private EnterColliderTriger enterColliderTriger;
    [SerializeField] private Button buttonUse;
    [SerializeField] private LabyrinthModelsCollection modelCollections;
    [SerializeField] private Transform rootModel;
    [SerializeField] private CharacterMove characterMove;
    [SerializeField] private CameraRotate cameraRotate;
    [SerializeField] private NetworkCommands networkCommands;
    [SerializeField] private LabyrinthWindowUnlockChest labyrinthWindowUnlockChest;
    /// <summary>
    /// Set on each trigger entry with a LabyrinthObject and not reset on exit. The interactable
    /// state of the use button is what gates OnPressUse.
    /// </summary>
    private LabyrinthObject usingObject;

    /// <summary>
    /// Raised when the loot window shown after a gate opens is closed.
    /// </summary>
    public Action OnCloseWindowAfterOpenGate;
    public Action OnStartOpenGate;


    public WindowCacheSuccess windowCacheSuccess;

    /// <summary>
    /// A saved position is used once: it is applied to characterMove and the look angle, then
    /// cleared, so the next call falls back to the start point.
    /// </summary>
    private void PlayerSetToStartPoint()
    {
        PositionCharacter savedPosition = AccessController<LabyrinthController>.instance.GetSavedPlayerPositon();

        if (savedPosition != null)
        {
            characterMove.transform.position = savedPosition.position;
            cameraRotate.m_LookAngle = savedPosition.angle;
            AccessController<LabyrinthController>.instance.SavePositionPlayer(null);
        }
        else
        {
            // When no start point is registered yet, placement waits for StartPlayerPoint to raise
            // OnSetStartPoint. The handler unsubscribes itself first, so it runs only once.
            if (StartPlayerPoint.startPlayerPoint != null)
                SetStartPoint();
            else
                StartPlayerPoint.OnSetStartPoint = () =>
                {
                    StartPlayerPoint.OnSetStartPoint = null;
                    SetStartPoint();
                };
        
        }
        
       
      
    }

    private void SetStartPoint()
    {
        transform.position = StartPlayerPoint.startPlayerPoint.transform.position;
        transform.rotation = StartPlayerPoint.startPlayerPoint.transform.rotation;
    }

    /// <summary>
    /// Reads the "fraction" and "sex" stats as enums to pick the model.
    /// </summary>
    public void CreateModelByCharInfo(CharInfo charInfo)
    {
        Fraction fraction = charInfo.stats.GetEnum<Fraction>("fraction");
        Sex sex = charInfo.stats.GetEnum<Sex>("sex");
        CreateModelBy(fraction, sex);
    }

    private void CreateModelBy(Fraction fraction, Sex sex)
    {
        // Destroy only takes effect at the end of the frame, so each old child is deactivated
        // first to hide it at once.
        rootModel.Cast<Transform>().ForEach(x =>
        {
            x.gameObject.SetActive(false);
            Destroy(x.gameObject);
        });
        
        Transform model = modelCollections.CreateModel(fraction, sex, rootModel);
        Animator animatorCharacter = model.GetComponent<Animator>();
        CharacterAnimator characterAnimator = model.GetComponent<CharacterAnimator>();
        // The model's CharacterAnimator is switched off, and its Animator, if any, is handed to
        // characterMove.
        if (characterAnimator != null)
        {
            characterAnimator.enabled = false;
        }

        if (animatorCharacter != null)
        {
            characterMove.SetAnimator(animatorCharacter);
        }



    }


    /// <summary>
    /// The use button starts disabled until an object that the current character can use is
    /// entered.
    /// </summary>
    private void Start()
    {
        enterColliderTriger.OnTriggerEnterEvent = OnEnterObject;
        enterColliderTriger.OnTriggerExitEvent = OnExitObject;
        buttonUse.interactable = false;

        PlayerSetToStartPoint();
    }

    private void OnEnterObject(Collider collider)
    {
        LabyrinthObject labyrinthObject = collider.GetComponent<LabyrinthObject>();
        if (labyrinthObject != null)
        {
            usingObject = labyrinthObject;
            // usingObject is stored even when the object cannot be used. In that case the button
            // is left as it was.
            if (labyrinthObject.IsCanUse(GlobalGameInfo.currentPlayerCharacterInfo))
            {
                buttonUse.interactable = true;
            }

            
        }

    }

    /// <summary>
    /// Only leaving the stored object disables the button; leaving any other collider changes
    /// nothing.
    /// </summary>
    private void OnExitObject(Collider collider)
    {

        if (usingObject != null && collider.gameObject == usingObject.gameObject)
        {
            buttonUse.interactable = false;
           
        }
    }

    public void OnPressUse()
    {
        if (usingObject != null)
        {
            usingObject.OnUsingObject(this);
        }
    }


    /// <summary>
    /// The position and look angle are saved before the request, so a later PlayerSetToStartPoint
    /// can put the player back where the attack began.
    /// </summary>
    public void OnAttackToEnemy(long monsterId)
    {
        PositionCharacter positionCharacter=new PositionCharacter()
        {
            position = characterMove.transform.position,
            angle = cameraRotate.m_LookAngle,
        };
        AccessController<LabyrinthController>.instance.SavePositionPlayer(positionCharacter);

        if (GlobalGameInfo.labyrinthData != null)
        {
            networkCommands.OnLabyrinthAttackEnemy(monsterId, (reply) =>
            {
            });
        }
        else
        {
            // With no labyrinth data, the position just saved is read back at once and then
            // cleared, so the player stays at the same spot and no request is sent.
            PlayerSetToStartPoint();
        }
    }

    public void OnChestOpen(long id)
    {
        networkCommands.OnLabyrinthOpenChest(id,reply =>
        {
            // Reply items are copied into ItemThing entries so that the shared loot window can
            // show them.
            CleanOut.Reply cleanOut=new CleanOut.Reply()
            {
                items = reply.items.Select(x => new ItemThing() {count = x.count, itemId =x.itemId}).ToArray()
            };
            // gold is nullable. When it is missing, the window gets the default gold of
            // CleanOut.Reply.
            if(reply.gold!=null)
                cleanOut.gold = reply.gold.Value;

            windowCacheSuccess.ShowCacheSuccess(cleanOut);
            // Assigning an empty handler replaces any earlier one, such as the gate's, so closing
            // this window raises nothing.
            windowCacheSuccess.OnCloseEvent = () =>
            {
            };
            
        });

        
    
        
    }

    public void OnChestUnlock(long id)
    {
        networkCommands.OnLabyrinthUnlockChest(id, reply =>
        {
            // Only code 0 goes on to open the chest. Any other code ends the flow with no window.
            if (reply.code == 0)
                OnChestOpen(id);
            
        });

    }

    public void OnOpenGate()
    {

        // Raised before the gate request is sent, not when its reply arrives.
        if (OnStartOpenGate != null)
        {
            OnStartOpenGate();
        }
        
        networkCommands.OnOpenLabyrinthCommandeGate(reply =>
        {
            CleanOut.Reply cleanOut = new CleanOut.Reply()
            {
                items = reply.items.Select(x => new ItemThing() { count = x.count, itemId = x.itemId }).ToArray()
            };

            if (reply.gold != null)
                cleanOut.gold = reply.gold.Value;

            windowCacheSuccess.ShowCacheSuccess(cleanOut);
            // Closing this loot window raises OnCloseWindowAfterOpenGate. A later chest opening
            // replaces this handler.
            windowCacheSuccess.OnCloseEvent = () =>
            {
                if (OnCloseWindowAfterOpenGate != null)
                {
                    OnCloseWindowAfterOpenGate();
                }
            };
            
            
        });


       
    }

    /// <summary>
    /// Each call replaces OnPressUsing. A null OnPressButton makes the button do nothing.
    /// </summary>
    public void ShowWindowUnlock(bool enableButton, Action OnPressButton)
    {
        labyrinthWindowUnlockChest.Show(enableButton);
        labyrinthWindowUnlockChest.OnPressUsing = () =>
        {
            if (OnPressButton != null)
            {
                OnPressButton();
            }
        };
    }

    /// <summary>
    /// Acts only on locked chests. For an unlocked chest no window is shown.
    /// </summary>
    public void OnShowWindowUnlock(Chest chest)
    {
        if (chest.dataChest.locked == true)
        {
            if (chest.dataChest.itemsToUnlock != null)
            {
                CharInventoryInfo charInventoryInfo = GlobalGameInfo.currentPlayerCharacterInfo.inventory;
                // Every required item must be present in at least the required count. For example,
                // a need of 2 against 1 held shows the window disabled and stops the check. An
                // empty list shows no window.
                foreach (ItemCountInfo itemInfo in chest.dataChest.itemsToUnlock)
                {
                    InventoryItem inventoryItem =
                        charInventoryInfo.items.FirstOrDefault(x => x.itemId == itemInfo.itemId);
                    if (inventoryItem == null || itemInfo.count > inventoryItem.count)
                    {
                        ShowWindowUnlock(false, null);
                        return;
                    }
                    else
                    {
                        // The window is shown again for each item that passes, so the last call
                        // decides which handler is used.
                        ShowWindowUnlock(true, () =>
                        {
                             OnChestUnlock(chest.dataChest.id);
                        });
                    }

                    
                }

            }
            else
            {
               
                    ShowWindowUnlock(true, () =>
                    {
                        OnChestUnlock(chest.dataChest.id);
                    });
            }
        }
    }
}
