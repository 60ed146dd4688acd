/*
 * Folds server push events from the web socket into the shared client caches in GlobalGameInfo,
 * plus settings in GlobalValues and SavedSettings, then raises static events so other code can
 * react. The static constructor builds the singleton and registers one listener per event type
 * with WebSocketClient, so handlers are wired the first time any static member of this type is
 * touched. Most handlers look up a cached object by objectId, patch its fields or rebuild its
 * arrays through list copies, and then invoke the matching event with the cached object.
 * DeleteObject and RemoveAllObjects purge ids from every cache, but characters flagged my are
 * kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.UI.UpdateEvents;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using Assets.NetworkApi.Scripts.WebSocket;
using Event = Assets.NetworkApi.Scripts.Api.Events;
using Assets.AR_RPG.Scripts.SavePrefs;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts
{
    public class UpdateObjectsFromApi
    {
        /// <summary>
        /// Holds the UpdateCharacterEffects created at the end of ConnectEvents; it is static, so
        /// the one object lives as long as the type.
        /// </summary>
        private static UpdateCharacterEffects updateCharacterEffects;
        private static UpdateObjectsFromApi _instance;
        /// <summary>
        /// Lazy singleton getter; the static constructor reads it first, so _instance is created
        /// there, before any handler can run.
        /// </summary>
        public static UpdateObjectsFromApi instance {
            get {
                if (_instance == null) {
                    _instance = new UpdateObjectsFromApi();
                }

                return _instance;
            }
        }

        /// <summary>
        /// All events are static, so subscribers need no instance; handlers pass the cached object
        /// after it has been patched, not the raw reply.
        /// </summary>
        public static event Action<long, MapCoordinates> OnUpdateCoord;
        public static event Action<long, CharInfo> OnUpdateCharInfo;
        public static event Action<CharInfo> OnUpdateCurrentPlayerCharInfo;
        public static event Action<long, PlaceInfo> OnUpdatePlaceInfo;
        public static event Action<long, StashInfo> OnUpdateStashInfo;
        public static event Action<long> OnDeleteObjectFromMap;
        public static event Action<CharInfo, EventUpdateStat.EventReply> OnUpdateStat;
        public static event Action<CharInfo> OnInventoryUpdate;
        public static event Action<CharInfo> OnUpdateQuestsBook;
        public static event Action<string> OnUpdateNewUrl;
        public static event Action<ServerTypes.AccountInfoEvent> OnAccountUpdate;
        public static event Action OnNewMessage;
        public static event Action<ServerTypes.LabyrinthData> OnUpdateLabyrinthData;

        /// <summary>
        /// Runs once, before the first use of any static member; ConnectEvents registers the
        /// listeners before UpdateStateHandler.Init is called.
        /// </summary>
        static UpdateObjectsFromApi() {
            instance.ConnectEvents();
            UpdateStateHandler.Init();
        }

        /// <summary>
        /// Empty on purpose in effect: calling any static method forces the static constructor, so
        /// Init is a way to wire the listeners early.
        /// </summary>
        public static void Init() {

        }

        void ConnectEvents() {

            // Each wrapper pairs one server reply type with the instance method that handles it;
            // adding an event here is all it takes to subscribe.
            Event.WebSocketEvent[] events =  {
                new EventObjectPosition(OnUpdatePositionsEvent),
                new EventCharInfo(OnCharInfoEvent),
                new EventDeleteObject(OnDeleteObjectEvent),
                new EventPlaceInfo(OnPlaceInfoEvent),
                new EventLostObject(OnLostObjectEvent),
                new EventStashInfo(OnStashObjectInfoEvent),
                new EventAccountInfo(OnAccountInfoEvent),
                new EventSelectCharacter(OnSelectCharacterEvent),
                new EventUpdateStat(OnUpdateStatEvent),
                new EventInventoryUpdate(OnInventoryUpdateEvent),
                new EventUpdateTimedEffect(OnUpdateTimedEffectEvent),
                new EventAccountSlotChange(OnAccountSlotChangeEvent),
                new EventAchievementUpdate(OnAchievementUpdateEvent),
                new EventPlaceUpdate(OnPlaceUpdateEvent),
                new EventChangeSettings(OnChangeSettingsEvent),
                new EventUpdateQuestsBook(OnUpdateQuestsBookEvent),
                new EventChatMessage(OnEventChatMessage),
                new EventCharacterUpdate(OnEventCharacterUpdate),
                new EventAccountUpdate(OnEventAccountUpdate),
                new EventLabyrinthUpdate(OnEventLabyrinthUpdate),
            };
            foreach (Event.WebSocketEvent eventInterface in events) {
                WebSocketClient.AddEventListener(eventInterface);
            }


            updateCharacterEffects = new UpdateCharacterEffects();
        }

        /// <summary>
        /// Also reached from OnCharInfoEvent with a built reply of type created, which seeds the
        /// cache when the active character carries labyrinth data.
        /// </summary>
        private void OnEventLabyrinthUpdate(EventLabyrinthUpdate.Reply labyrinthUpdate) {
            // Without cached data, any update type replaces the cache whole. With cached data,
            // only created does that. The other types patch single fields of the existing object.
            if (GlobalGameInfo.labyrinthData != null) {
                ServerTypes.LabyrinthData newData = labyrinthUpdate.data;
                if (newData.type == ServerTypes.LabyrinthUpdateType.created) {
                    GlobalGameInfo.labyrinthData = labyrinthUpdate.data;
                } else if (newData.type ==  ServerTypes.LabyrinthUpdateType.chest) {
                    // Chest and monster ids not found in the cached lists are ignored, yet the
                    // type is still copied and the event still fires.
                    ServerTypes.ChestData chestData = GlobalGameInfo.labyrinthData.chests.FirstOrDefault(x => x.id == labyrinthUpdate.data.chestId);
                    if (chestData != null) {
                        // locked wins over opened: if a reply carries both, only locked is
                        // applied.
                        if (labyrinthUpdate.data.locked != null) {
                            chestData.locked = labyrinthUpdate.data.locked.Value;
                        } else if (labyrinthUpdate.data.opened != null) {
                            chestData.opened = labyrinthUpdate.data.opened.Value;
                        }
                    }
                } else if (newData.type ==  ServerTypes.LabyrinthUpdateType.monster) {
                    ServerTypes.MonsterLevel monsterLevel = GlobalGameInfo.labyrinthData.monsters.FirstOrDefault(x => x.id == labyrinthUpdate.data.monsterId);
                    if (monsterLevel != null) {
                        if (labyrinthUpdate.data.dead != null) {
                            monsterLevel.dead = labyrinthUpdate.data.dead.Value;
                        }
                    }
                } else if (newData.type ==  ServerTypes.LabyrinthUpdateType.state) {
                    if (newData.haveGateKey != null) {
                        GlobalGameInfo.labyrinthData.haveGateKey = newData.haveGateKey.Value;
                    }
                } else if (newData.type ==  ServerTypes.LabyrinthUpdateType.closed) {
                    // closed is set on the reply object as well as on the cache, although only the
                    // cache is passed on.
                    newData.closed = true;
                    
                    GlobalGameInfo.labyrinthData.closed = true;
                }
                // The cache keeps the latest update type, so subscribers can see which kind of
                // change just arrived.
                GlobalGameInfo.labyrinthData.type = labyrinthUpdate.data.type;

            } else {
                GlobalGameInfo.labyrinthData = labyrinthUpdate.data;
            }
            
            OnUpdateLabyrinthData?.Invoke(GlobalGameInfo.labyrinthData);
        }

        /// <summary>
        /// Applies only when a cached account exists and its accountId matches; otherwise nothing
        /// is patched, but OnAccountUpdate still fires with the cached account, which may be null.
        /// </summary>
        private void OnEventAccountUpdate(ServerTypes.AccountUpdateEvent eventReply) {
            ServerTypes.AccountInfoEvent account = GlobalGameInfo.accountInfo;
            if (account != null && account.accountId == eventReply.accountId) {
                ServerTypes.AccountCooldownInfo[] cooldowns = GlobalGameInfo.accountInfo.cooldowns;
                // Reply cooldowns are dropped when the cached cooldown array is null. Otherwise
                // they are merged by key: cached [a, b] and reply [b, c] update b in place and
                // append c, giving [a, b, c].
                if (cooldowns != null && eventReply.cooldowns != null) {
                    List<ServerTypes.AccountCooldownInfo> newAccountCoolDowns = new List<ServerTypes.AccountCooldownInfo>();
                    for (int i = 0; i < eventReply.cooldowns.Length; i++) {
                        ServerTypes.AccountCooldownInfo findCoolDown = cooldowns.FirstOrDefault(x => x.key == eventReply.cooldowns[i].key);
                        if (findCoolDown != null) {
                            findCoolDown.timeLeft = eventReply.cooldowns[i].timeLeft;
                            // nowTime records local time when timeLeft arrived, so the remaining
                            // time can be counted down from that moment.
                            findCoolDown.nowTime = DateTime.Now;
                        }
                        else {
                            newAccountCoolDowns.Add(eventReply.cooldowns[i]);
                        }
                    }

                    List<ServerTypes.AccountCooldownInfo> cooldownList = cooldowns.ToList();
                    cooldownList.AddRange(newAccountCoolDowns);

                    GlobalGameInfo.accountInfo.cooldowns = cooldownList.ToArray();
                }

                // Auth changes run in reply order, so a remove followed by an add of the same
                // authId leaves one fresh entry; add stores a new IAuth holding only authId and
                // authType.
                ServerTypes.IAuth[] authList = GlobalGameInfo.accountInfo.authList;
                if (authList != null && eventReply.authList != null) {
                    List<ServerTypes.IAuth> authNewList = authList.ToList();
                    for (int i = 0; i < eventReply.authList.Length; i++) {
                        if (eventReply.authList[i].action == ServerTypes.ChangeAction.remove) {
                            authNewList.RemoveAll(x => x.authId == eventReply.authList[i].auth.authId);
                        }
                        else if (eventReply.authList[i].action == ServerTypes.ChangeAction.add) {
                            ServerTypes.IAuth newAuth = new ServerTypes.IAuth();
                            newAuth.authId = eventReply.authList[i].auth.authId;
                            newAuth.authType = eventReply.authList[i].auth.authType;
                            authNewList.Add(newAuth);
                        }
                    }
                    GlobalGameInfo.accountInfo.authList = authNewList.ToArray();
                }
            }

            OnAccountUpdate?.Invoke(account);
        }

        /// <summary>
        /// Only placesCaptured is patched, and only for a character already cached; unknown ids
        /// raise no event.
        /// </summary>
        private void OnEventCharacterUpdate(EventCharacterUpdate.EventReply eventReply) {
            if (GlobalGameInfo.dictCharactersInfo != null) {
                CharInfo charInfo = null;
                if (GlobalGameInfo.dictCharactersInfo.TryGetValue(eventReply.objectId, out charInfo)) {
                    if (eventReply.placesCaptured != null) {
                        charInfo.placesCaptured = eventReply.placesCaptured.Value;
                    }

                    OnUpdateCharInfo?.Invoke(eventReply.objectId, charInfo);
                }
            }
        }

        private void OnEventChatMessage(EventChatMessage.EventReply obj) {
            // Counts every chat message, whatever its content; nothing here lowers the count.
            GlobalGameInfo.countUnreadMessages = GlobalGameInfo.countUnreadMessages + 1;

            OnNewMessage?.Invoke();
        }


        /// <summary>
        /// A new map URL is saved and announced only when it differs from the saved one and is not
        /// empty, so an empty reply never clears the saved URL.
        /// </summary>
        private void OnChangeSettingsEvent(EventChangeSettings.EventReply reply) {
            if (string.IsNullOrEmpty(SavedSettings.mapUrl) || SavedSettings.mapUrl != reply.mapUrl) {
                if (!string.IsNullOrEmpty(reply.mapUrl)) {
                    SavedSettings.mapUrl = reply.mapUrl;
                    SaveInPlayerPref<SavedSettings>.Save(false);
                    OnUpdateNewUrl?.Invoke(SavedSettings.mapUrl);
                }
            }

            if (reply.arena != null) {
                GlobalValues.arenaCommission = reply.arena.commission;
                GlobalValues.arenaMinRate = reply.arena.minRate;
                GlobalValues.arenaMinLevel = reply.arena.minLevel;
            }

            if(reply.attackDistance != null) {
                // Server distances are converted by a factor of 0.001 into the Km fields; for
                // example 250 becomes 0.25.
                GlobalValues.attackDistanceKm = reply.attackDistance.Value * 0.001f;
            }

            if (reply.stashCleanOutDistance != null) {
                GlobalValues.stashCleanOutDistanceKm = reply.stashCleanOutDistance.Value * 0.001f;
            }
            
            if (reply.placeCreateDistance != null) {
                GlobalValues.placeCreateDistanceKm = reply.placeCreateDistance.Value * 0.001f;
            }

            if (reply.placeContributeDistance != null) {
                GlobalValues.placeContributeDistanceKm = reply.placeContributeDistance.Value * 0.001f;
            }
        }

        /// <summary>
        /// Patches value and level of an achievement the character already has; unknown achievement
        /// ids are ignored, none are added, and no event is raised.
        /// </summary>
        private void OnAchievementUpdateEvent(EventAchievementUpdate.EventReply eventReply) {
            if (GlobalGameInfo.dictCharactersInfo != null) {
                CharInfo charInfo = null;
                if (GlobalGameInfo.dictCharactersInfo.TryGetValue(eventReply.objectId, out charInfo)) {
                    // charInfo.achievements is searched without a null check, so a cached
                    // character must carry an achievements array.
                    ServerTypes.AchievementInfo achievementInfo = charInfo.achievements.FirstOrDefault(x => x.id == eventReply.achievementId);
                    if (achievementInfo != null) {
                        achievementInfo.value = eventReply.value;
                        achievementInfo.level = eventReply.level;
                    }
                }
            }
        }

        /// <summary>
        /// Only remove is handled. The break is required: removing from a Dictionary while its
        /// foreach runs would make the next step of the enumerator throw, so at most the first
        /// match is removed.
        /// </summary>
        private void OnAccountSlotChangeEvent(EventAccountSlotChange.EventReply eventReply) {
            if (eventReply.action == EventAccountSlotChange.Action.remove && GlobalGameInfo.dictCharactersInfo != null) {
                foreach (KeyValuePair<long, CharInfo> keyValuePair in GlobalGameInfo.dictCharactersInfo) {
                    if (keyValuePair.Value.characterId == eventReply.characterId) {
                        GlobalGameInfo.dictCharactersInfo.Remove(keyValuePair.Key);
                        break;
                    }
                }
            }
        }

        private void OnPlaceUpdateEvent(EventPlaceUpdate.EventReply eventReply) {
            PlaceInfo placeInfo = GlobalGameInfo.GetPlaceInfoById(eventReply.objectId);
            if (placeInfo != null) {
                // A commissioningDate of -1 in the reply means no change.
                if (eventReply.commissioningDate != -1) {
                    placeInfo.commissioningDate = eventReply.commissioningDate;
                }

                // Material counts change only for update actions on items already cached, and only
                // when the cached materials array is not empty; new materials are never added
                // here.
                if (eventReply.materials != null && placeInfo.materials.Length > 0) {
                    foreach (EventPlaceUpdate.ItemChangeMat itemChangeMat in eventReply.materials) {
                        if (itemChangeMat.action == EventPlaceUpdate.Action.update) {
                            ServerTypes.ItemCountInfo itemCountInfo = placeInfo.materials.FirstOrDefault(x => x.itemId == itemChangeMat.item.itemId);
                            if (itemCountInfo != null) {
                                itemCountInfo.count = itemChangeMat.item.count;
                            }
                        }
                    }
                }

                if (eventReply.keepers != null && eventReply.keepers.Length > 0) {
                    // keepers is copied to a list and written back for each change, so later
                    // changes in the same reply see earlier ones.
                    foreach (EventPlaceUpdate.ItemChange keeperChange in eventReply.keepers) {
                        List<PlaceInfo.Keeper> keeperList = placeInfo.keepers.ToList();
                        if (keeperChange.action == EventPlaceUpdate.Action.add) {
                            keeperList.Add(keeperChange.item);
                        }
                        else if (keeperChange.action == EventPlaceUpdate.Action.remove) {
                            keeperList.RemoveAll(x => x.characterId == keeperChange.item.characterId);
                        }
                        else if (keeperChange.action == EventPlaceUpdate.Action.update) {
                            keeperList.RemoveAll(x => x.characterId == keeperChange.item.characterId);
                            keeperList.Add(keeperChange.item);
                        }

                        placeInfo.keepers = keeperList.ToArray();
                    }
                }

                // The event is raised only when the place is cached; for an unknown place the
                // whole reply is dropped.
                OnUpdatePlaceInfo?.Invoke(eventReply.objectId, placeInfo);
            }
        }

        /// <summary>
        /// Rebuilds the effect array through a list; a null array is first replaced with an empty
        /// one so AddRange cannot fail.
        /// </summary>
        private void OnUpdateTimedEffectEvent(EventUpdateTimedEffect.UpdateTimedEffectEvent eventReply) {
            CharInfo charInfo = GlobalGameInfo.GetCharInfoById(eventReply.objectId);
            if (charInfo != null) {
                List<ServerTypes.TimedEffectInfo> timedEffests = new List<ServerTypes.TimedEffectInfo>();
                
                if (charInfo.timedEffects == null) {
                    charInfo.timedEffects = new ServerTypes.TimedEffectInfo[0];
                }
                timedEffests.AddRange(charInfo.timedEffects);
                
                Action Add = () => {
                    timedEffests.Add(eventReply.effect);
                };
                
                // Remove drops only the first effect with that effectId, and Add never checks for
                // duplicates, so a repeated add leaves two entries.
                Action Remove = () => {
                    for (int i = 0; i < timedEffests.Count; i++) {
                        if (timedEffests[i].effectId == eventReply.effect.effectId) {
                            timedEffests.RemoveAt(i);
                            break;
                        }
                    }
                };
                
                // update is remove then add, so the changed effect ends up last even if it was
                // first before.
                if (eventReply.action == ServerTypes.ChangeAction.update) {
                    Remove.Invoke();
                    Add.Invoke();
                } else if (eventReply.action == ServerTypes.ChangeAction.add) {
                    Add.Invoke();
                }
                else if (eventReply.action == ServerTypes.ChangeAction.remove) {
                    Remove.Invoke();
                }
                 
                charInfo.timedEffects = timedEffests.ToArray();
                
                OnUpdateCharInfo?.Invoke(charInfo.objectId, charInfo);
            }
        }

        /// <summary>
        /// Creates the quest book and its quest array when missing, so a reply for a fresh
        /// character starts from empty state.
        /// </summary>
        private void OnUpdateQuestsBookEvent(EventUpdateQuestsBook.EventReply eventReply) {
            CharInfo charInfo = GlobalGameInfo.GetCharInfoById(eventReply.objectId);

            if (charInfo != null) {
                if (charInfo.questBook == null) {
                    charInfo.questBook = new ServerTypes.QuestBookInfo();
                }

                if (eventReply.activated != null) {
                    charInfo.questBook.activated = eventReply.activated.Value;
                }

                if (eventReply.renewVia != null) {
                    charInfo.questBook.renewVia = eventReply.renewVia.Value;
                    // datatime records local time when renewVia arrived, so a countdown can be
                    // measured from it.
                    charInfo.questBook.datatime = DateTime.Now;
                }

                List<ServerTypes.QuestInfo> questInfos = new List<ServerTypes.QuestInfo>();
                if (charInfo.questBook.quests == null) {
                    charInfo.questBook.quests = new ServerTypes.QuestInfo[0];
                }

                questInfos.AddRange(charInfo.questBook.quests);

                // eventReply.quests is enumerated without a null check, so a reply must always carry a
                // quest list, even an empty one.
                foreach (EventUpdateQuestsBook.QuestChangeEvent questChange in eventReply.quests) {
                    // add appends without checking for an existing questId, while remove drops
                    // every quest with that questId.
                    if (questChange.action == ServerTypes.ChangeAction.add) {
                        questInfos.Add(questChange.item);
                    }

                    if (questChange.action == ServerTypes.ChangeAction.remove) {
                        questInfos.RemoveAll(x => x.questId == questChange.item.questId);
                    }

                    if (questChange.action == ServerTypes.ChangeAction.update) {
                        for (int i = 0; i < questInfos.Count; i++) {
                            if (questInfos[i].questId == questChange.item.questId) {
                                // Fields that are null in questChange.item keep their cached values, so an
                                // update can carry only the changed fields. Only the first quest
                                // with that questId is updated.
                                ClassUtils.UpdateFieldsIfNotNull(questInfos[i], questChange.item);
                                break;
                            }
                        }
                    }
                }

                charInfo.questBook.quests = questInfos.ToArray();

                OnUpdateQuestsBook?.Invoke(charInfo);
            }
        }

        /// <summary>
        /// add appends the item; any other action finds the first item with the same objectId, and
        /// remove drops it while other actions replace it at the same index, keeping the item
        /// order. Unknown objectIds are ignored.
        /// </summary>
        private void OnInventoryUpdateEvent(EventInventoryUpdate.EventReply eventReply) {
            if (GlobalGameInfo.dictCharactersInfo != null) {
                CharInfo charInfo = null;
                if (GlobalGameInfo.dictCharactersInfo.TryGetValue(eventReply.objectId, out charInfo)) {
                    // Works on a copy, so charInfo.inventory.items is only replaced after all
                    // changes are applied.
                    List<InventoryItem> items = new List<InventoryItem>( charInfo.inventory.items );

                    foreach (EventInventoryUpdate.ItemChangeEvent change in eventReply.changes) {
                        if (change.action == EventInventoryUpdate.Action.add) {
                            items.Add(change.item);
                        }
                        else {
                            for (int i = 0; i < items.Count; i++ ) {
                                if (items[i].objectId == change.item.objectId) {
                                    if (change.action == EventInventoryUpdate.Action.remove) {
                                        items.RemoveAt( i );
                                    }
                                    else {
                                        items.RemoveAt( i );
                                        items.Insert( i, change.item );
                                    }

                                    break;
                                }
                            }
                        }
                    }

                    GlobalGameInfo.UpdateActiveCharacter();

                    charInfo.inventory.items = items.ToArray();
                    // Both events fire, so inventory views and general character views each
                    // refresh.
                    OnInventoryUpdate?.Invoke(charInfo);
                    OnUpdateCharInfo?.Invoke(charInfo.objectId, charInfo);
                }
            }
        }

        /// <summary>
        /// Stat merging is left to UpdateStates; subscribers get both the updated character and the
        /// raw reply.
        /// </summary>
        private void OnUpdateStatEvent(EventUpdateStat.EventReply eventReply) {
            if (GlobalGameInfo.dictCharactersInfo != null) {
                CharInfo charInfo = null;
                if (GlobalGameInfo.dictCharactersInfo.TryGetValue(eventReply.objectId, out charInfo)) {
                    charInfo.stats.UpdateStates(eventReply.stats);
                    OnUpdateStat?.Invoke(charInfo, eventReply);
                }
            }
        }

        void OnSelectCharacterEvent(EventSelectCharacter.EventReply eventReply) {
            // characterId -1 means no character is selected; activeCharacterId is then left as it
            // was.
            if (eventReply.characterId == -1) {
                Debug.Log( "Character dont select" );
                return;
            }

            GlobalGameInfo.activeCharacterId = eventReply.characterId;

            if (GlobalGameInfo.currentPlayerCharacterInfo != null) {
                // Feeds the cached current player info back through OnCharInfoEvent so its
                // active-character branch runs under the new id.
                OnCharInfoEvent(GlobalGameInfo.currentPlayerCharacterInfo);
            }
        }

        void OnAccountInfoEvent(ServerTypes.AccountInfoEvent eventReply) {
            // The cached account is replaced whole and announced before the -1 check, so listeners
            // are told even when no character is active.
            GlobalGameInfo.accountInfo = eventReply;
            OnAccountUpdate?.Invoke(eventReply);
            if (eventReply.activeCharacterId == -1) {
                Debug.Log("Character dont select");
                return;
            }
            GlobalGameInfo.activeCharacterId = eventReply.activeCharacterId;
            GlobalGameInfo.tutorialState = eventReply.tutorialState;

            // Keeps the saved tutorial step in line with the server: a saved 100 is moved back to
            // 2 when the server reports the tutorial not completed, and the step is set to 100
            // when it reports completed.
            if (GlobalGameInfo.tutorialState != ServerTypes.TutorialState.completed && SavedSettings.tutorialStepNumber == 100) {
                SavedSettings.tutorialStepNumber = 2; 
                SaveInPlayerPref<SavedSettings>.Save(false);
            }

            if (GlobalGameInfo.tutorialState == ServerTypes.TutorialState.completed) {
                SavedSettings.tutorialStepNumber = 100; 
                SaveInPlayerPref<SavedSettings>.Save(false);
            }

            if (GlobalGameInfo.currentPlayerCharacterInfo != null) {
                OnCharInfoEvent(GlobalGameInfo.currentPlayerCharacterInfo);
            }
        }

        void OnStashObjectInfoEvent(StashInfo stashInfo) {
            // Remove before Add is needed because Dictionary.Add throws on an existing key; the
            // net effect is replacing the cached stash.
            if (GlobalGameInfo.dictStashInfo.ContainsKey(stashInfo.objectId)) {
                GlobalGameInfo.dictStashInfo.Remove(stashInfo.objectId);
            }
            GlobalGameInfo.dictStashInfo.Add(stashInfo.objectId, stashInfo);
            OnUpdateStashInfo?.Invoke(stashInfo.objectId, stashInfo);
        }   
        
        public static void OnPlaceInfoEvent(PlaceInfo eventReply) {
            // Same replace pattern as for stashes; this one is public static, so places can also
            // be pushed in from outside the socket path.
            if (GlobalGameInfo.dictPlaceInfo.ContainsKey(eventReply.objectId)) {
                GlobalGameInfo.dictPlaceInfo.Remove(eventReply.objectId);
            }
            GlobalGameInfo.dictPlaceInfo.Add(eventReply.objectId, eventReply);

            OnUpdatePlaceInfo?.Invoke(eventReply.objectId, eventReply);
        }

        void OnDeleteObjectEvent(EventDeleteObject.EventReply eventReply) {
            DeleteObject(eventReply.objectId);
        }

        void OnLostObjectEvent(EventLostObject.EventReply eventReply) {
            LostObject(eventReply.objectId);
        }

        /// <summary>
        /// Losing an object is handled exactly like deleting it.
        /// </summary>
        public void LostObject(long id) {
            DeleteObject(id);
        }

        /// <summary>
        /// A character flagged my is never removed: the method returns before touching any cache
        /// and raises no event. Otherwise the id is removed from positions, characters, places and
        /// stashes alike, since ids share one space.
        /// </summary>
        public static void DeleteObject(long id) {
            if (GlobalGameInfo.dictCharactersInfo.ContainsKey(id)) {
                CharInfo charInfo = GlobalGameInfo.dictCharactersInfo[id];
                if (charInfo.my) return;
            }

            if (GlobalGameInfo.dictObjectPositions.ContainsKey(id)) {
                GlobalGameInfo.dictObjectPositions.Remove(id);
            }

            if (GlobalGameInfo.dictCharactersInfo.ContainsKey(id)) {
                GlobalGameInfo.dictCharactersInfo.Remove(id);
            }

            if (GlobalGameInfo.dictPlaceInfo.ContainsKey(id)) {
                GlobalGameInfo.dictPlaceInfo.Remove(id);
            }

            if (GlobalGameInfo.dictStashInfo.ContainsKey(id)) {
                GlobalGameInfo.dictStashInfo.Remove(id);
            }

            OnDeleteObjectFromMap?.Invoke(id);
        }

        /// <summary>
        /// Routes follow bot data through OnCharInfoEvent, so it is cached and announced like any
        /// character.
        /// </summary>
        public void UpdateFollowBot(CharInfo eventReply) {
            OnCharInfoEvent(eventReply);
        }

        /// <summary>
        /// Replaces the cached character whole, as Dictionary.Add would throw on an existing key.
        /// </summary>
        public void OnCharInfoEvent(CharInfo eventReply) {
            if (GlobalGameInfo.dictCharactersInfo.ContainsKey(eventReply.objectId)) {
                GlobalGameInfo.dictCharactersInfo.Remove(eventReply.objectId);
            }
            GlobalGameInfo.dictCharactersInfo.Add(eventReply.objectId, eventReply);

            // The active character is matched by characterId, not objectId; with activeCharacterId
            // at -1 no character is treated as the player.
            if (GlobalGameInfo.activeCharacterId != -1 && eventReply.characterId == GlobalGameInfo.activeCharacterId) {
                GlobalGameInfo.UpdateActiveCharacter();
                OnUpdateCurrentPlayerCharInfo?.Invoke(eventReply);
                // Seeds the labyrinth cache only when none exists; type is set on
                // eventReply.labyrinth itself, since reply.data holds that same object.
                if (eventReply.labyrinth != null && GlobalGameInfo.labyrinthData == null) {
                    EventLabyrinthUpdate.Reply reply = new EventLabyrinthUpdate.Reply();
                    reply.id = eventReply.labyrinth.id;
                    reply.data = eventReply.labyrinth;
                    reply.data.type = ServerTypes.LabyrinthUpdateType.created;
                    OnEventLabyrinthUpdate(reply);
                }
            }

            // Raised for every character, the active one included, after the player-specific
            // event.
            OnUpdateCharInfo?.Invoke(eventReply.objectId, eventReply);
        }

        /// <summary>
        /// Creates a position holder for an id seen for the first time and writes the new
        /// coordinates into the holder's value, so each id keeps the same holder across updates.
        /// </summary>
        void OnUpdatePositionsEvent(EventObjectPosition.EventReply eventReply) {
            long id = eventReply.objectId;
            GlobalGameInfo.Ref<MapCoordinates> positions = null;
            if (!GlobalGameInfo.dictObjectPositions.TryGetValue( id, out positions )) {
                positions = new GlobalGameInfo.Ref<MapCoordinates>();
                GlobalGameInfo.dictObjectPositions.Add( id, positions );
            }

            CharInfo charInfo = null;
            if (GlobalGameInfo.dictCharactersInfo.TryGetValue(eventReply.objectId, out charInfo)) {
                // A cached character gets a new GeoPosition on each update rather than having its
                // old one mutated.
                charInfo.position = new ServerTypes.GeoPosition();
                charInfo.position.lat = eventReply.position.lat;
                charInfo.position.lon = eventReply.position.lon;
            }

            positions.val.latitude = eventReply.position.lat;
            positions.val.longitude = eventReply.position.lon;
            OnUpdateCoord?.Invoke(eventReply.objectId, positions.val);
        }

        public static void RemoveAllObjects() {
            // Keys are copied to arrays first because DeleteObject removes from the same
            // dictionaries, which would break a live enumeration.
            long[] placeIds = GlobalGameInfo.dictPlaceInfo.Keys.ToArray();

            foreach (long id in placeIds) {
                DeleteObject(id);
            }   
            
            long[] stashIds = GlobalGameInfo.dictStashInfo.Keys.ToArray();

            foreach (long id in stashIds) {
                DeleteObject(id);
            }   
            
            KeyValuePair<long, CharInfo>[] characterEntries = GlobalGameInfo.dictCharactersInfo.ToArray();

            foreach (KeyValuePair<long, CharInfo> entry in characterEntries) {
                // Characters flagged my are skipped here too, so the player's own characters
                // survive a full clear.
                if (!entry.Value.my) {
                    DeleteObject(entry.Key);
                }
            }
        }
    }
}
