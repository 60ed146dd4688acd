/*
 * Plays arena battle events on two character models: single attacks, a fighter's death, and
 * floating damage or regeneration labels. A caller assigns playerModel and enemyModel and then
 * calls InitAnimator, which connects the sound and flash-text helpers to those models. PlayAttack
 * and PlayDeadCharacter each start a coroutine. Attacks go through EAttack, which chooses a fail,
 * miss or damage branch, adds a battle-log entry, plays the attacker's animation and, from the
 * animation callbacks, triggers sound, flash text, the defender's reaction and OnHitMoment. A
 * caller's OnEnd runs only after the coroutine has finished, including EAttack's closing pause.
 */
using System.Collections;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.Objects.Character;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Arena {
  public class ArenaBattleAnimator : MonoBehaviour {
    public CharacterModel playerModel { get; set; }
    public CharacterModel enemyModel { get; set; }

    public int indexPlayer { get; set; }
    public int indexEnemy { get; set; }
    public ServerTypes.EquippedItemSnap[] playerEquipItems { get; set; }
    public ServerTypes.EquippedItemSnap[] enemyEquipItems { get; set; }

    public int countEnemyWeapons { get; set; }
    public int countPlayerWeapons { get; set; }

    // Опции ----------

    public float durationFlashLabel = 0.3f;

    /// <summary>
    /// Used for damage numbers, miss labels and dead labels alike.
    /// </summary>
    public Color colorDamage;
    public Color colorRegeneration;
    public AR_RPG.Scripts.Sfx.ArenaSound arenaSound;

    public AR_RPG.Scripts.Arena.BattleLogScripts.BattleLog battleLog;

    public FlashTextCharacter flashTextCharacter;
    public ArenaGUI arenaGui;
    public System.Action OnEndPlayLog;
    public ParticleSystem shieldPlayer;
    public ParticleSystem shieldEnemy;
    public LString missTextL;
    public LString deadTextL;

    /// <summary>
    /// Raised inside OnHitAction, and only when the message carries a physHit or magicHit.
    /// </summary>
    public System.Action OnHitMoment;

    // ----------

    public void InitAnimator() {
      // Reads soundCharacter and transform from both models, so both must be assigned before this
      // call or it throws a NullReferenceException.
      arenaSound.PlayerSounds = playerModel.soundCharacter;
      arenaSound.EnemySounds = enemyModel.soundCharacter;
      flashTextCharacter.SetModels(playerModel.transform, enemyModel.transform);
    }

    // Атака ___________________________________________________________________
    public void PlayAttack(bool isPlayerAttack, ServerTypes.FighterDeathMessage attackMessage, string subText, System.Action OnEnd = null) {
      StartCoroutine(PlayAttackCoroutine(isPlayerAttack, attackMessage, subText, OnEnd));
    }

    /// <summary>
    /// The first yield delays the work by one frame. The single message is then wrapped in a
    /// one-element array, which is the only array length EAttack animates.
    /// </summary>
    IEnumerator PlayAttackCoroutine(bool isPlayerAttack, ServerTypes.FighterDeathMessage battleMessage, string subText, System.Action OnEnd = null) {
      yield return null;
      if (battleMessage.type == ServerTypes.TypeAttack.phys_attack)
        yield return EAttack(new ServerTypes.FighterDeathMessage[] { battleMessage }, isPlayerAttack, false, subText);
      else if (battleMessage.type == ServerTypes.TypeAttack.magic_attack)
        yield return EAttack(new ServerTypes.FighterDeathMessage[] { battleMessage }, isPlayerAttack, true, subText);
      // OnEnd runs even when the type is neither phys_attack nor magic_attack and nothing was played.
      if (OnEnd != null)
        OnEnd();
    }

    // Смерть ___________________________________________________________________

    public void PlayDeadCharacter(bool isPlayer, float delay, System.Action OnEnd = null) {
      StartCoroutine(PlayDeadCharacterCoroutine(isPlayer, delay, OnEnd));
    }

    IEnumerator PlayDeadCharacterCoroutine(bool isPlayer, float delay, System.Action OnEnd = null) {
      // The delay runs before anything else, so health, label, sound and log all change together
      // after it.
      yield return new WaitForSeconds(delay);

      var battleItemInfo = new AR_RPG.Scripts.Arena.BattleLogScripts.BattleLogScroller.BattleItemInfo();
      // isPlayer == false is the branch where the player's side dies: it zeroes the player avatar,
      // flashes the dead label over the player, and logs Lose.
      if (isPlayer == false) {
        arenaGui.playerAvatar.currentHealth = 0;
        
        flashTextCharacter.FlashPlayerText(deadTextL, durationFlashLabel, colorDamage);


        arenaSound.PlaySoundByEnum(Sfx.SoundCharacterType.FighterDeath, true);

        battleItemInfo.actionType = AR_RPG.Scripts.Arena.BattleLogScripts.BattleLogScroller.ActionType.Lose;
        battleItemInfo.isPlayer = true;
        battleLog.AddItem(battleItemInfo);

        // PlayAfter waits until the 1.5 s death animation has completed, so the log entry is
        // finished after the animation.
        yield return playerModel.characterAnimator.PlayDead(1.5f);

        battleItemInfo.PlayAfter();
      }
      else {
        // The enemy's side dies here and the entry is logged as Win. battleItemInfo.isPlayer is
        // set to true in both branches.
        arenaGui.enemyAvatar.currentHealth = 0;

        flashTextCharacter.FlashEnemyText(deadTextL, durationFlashLabel, colorDamage);


        arenaSound.PlaySoundByEnum(Sfx.SoundCharacterType.FighterWin, true);

        battleItemInfo.actionType = AR_RPG.Scripts.Arena.BattleLogScripts.BattleLogScroller.ActionType.Win;
        battleItemInfo.isPlayer = true;
        battleLog.AddItem(battleItemInfo);

        yield return enemyModel.characterAnimator.PlayDead(1.5f);

        battleItemInfo.PlayAfter();
      }

      if (OnEnd != null)
        OnEnd();
    }

    // FlashText ________________________________________________________________
    public void PlayDamageLabel(bool isPlayer, float duration, string textFlash) {
      // Writes the label text to the Unity console before showing it.
      Debug.Log(textFlash);
      if (isPlayer)
        flashTextCharacter.FlashPlayerText(textFlash, duration, colorDamage);
      else
        flashTextCharacter.FlashEnemyText(textFlash, duration, colorDamage);

    }

    /// <summary>
    /// Same routing as PlayDamageLabel, but it uses colorRegeneration.
    /// </summary>
    public void PlayerRegenerayionLabel(bool isPlayer, float duration, string textFlash) {
      Debug.Log(textFlash);
      if (isPlayer)
        flashTextCharacter.FlashPlayerText(textFlash, duration, colorRegeneration);
      else
        flashTextCharacter.FlashEnemyText(textFlash, duration, colorRegeneration);

    }


    /// <summary>
    /// Only a one-element array is animated. For any other length, only the final 0.5 s wait runs.
    /// The attacker and defender are swapped according to playerAttack.
    /// </summary>
    IEnumerator EAttack(ServerTypes.FighterDeathMessage[] battleMessage, bool playerAttack, bool isMagic, string subText) {
      CharacterModel attacker = playerAttack ? playerModel : enemyModel;
      CharacterModel defender = playerAttack ? enemyModel : playerModel;

      // ___________________ Промах ___________________
      System.Action<bool> OnMissAction = (bool isSecond) => {
        // isSecond selects Dodge with PlayDodge(null, true), or Dodge2 with false. Every call in
        // this file passes false. The second PlaySoundByEnum argument always equals playerAttack.
        if (isSecond) {
          if (playerAttack)
            arenaSound.PlaySoundByEnum(Sfx.SoundCharacterType.Dodge, true);
          else
            arenaSound.PlaySoundByEnum(Sfx.SoundCharacterType.Dodge, false);
          defender.characterAnimator.PlayDodge(null, true);
        }
        else {
          if (playerAttack)
            arenaSound.PlaySoundByEnum(Sfx.SoundCharacterType.Dodge2, true);
          else
            arenaSound.PlaySoundByEnum(Sfx.SoundCharacterType.Dodge2, false);
          defender.characterAnimator.PlayDodge(null, false);
        }
      };

      // The message parameter is ignored. The miss label always appears over the defender.
      System.Action<ServerTypes.FighterDeathMessage> OnFlashTextMiss = (ServerTypes.FighterDeathMessage message) => {
        if (playerAttack)
          flashTextCharacter.FlashEnemyText(missTextL, durationFlashLabel, colorDamage);
        else
          flashTextCharacter.FlashPlayerText(missTextL, durationFlashLabel, colorDamage);
      };

      // ___________________ Урон ___________________
      System.Action<ServerTypes.FighterDeathMessage> OnHitAction = (ServerTypes.FighterDeathMessage message) => {
        // physHit is checked before magicHit. If neither is present, the label becomes subText
        // plus an empty line and OnHitMoment is not raised. Example: subText "Crit" with
        // physHit.damage 25 gives "Crit\n25".
        string textFlash = string.Empty;
        if (message.physHit != null) {
          textFlash = message.physHit.damage.ToString();
          if (OnHitMoment != null) OnHitMoment();
        }
        else if (message.magicHit != null) {
          textFlash = message.magicHit.damage.ToString();
          if (OnHitMoment != null) OnHitMoment();
        }
        textFlash = subText + "\n" + textFlash;

        // The two branches differ only in which side flashes and in the sound's flag. The defender
        // always plays PlayDamege.
        if (playerAttack) {
          arenaSound.PlaySoundByEnum(Sfx.SoundCharacterType.Damege, true);
          flashTextCharacter.FlashEnemyText(textFlash, durationFlashLabel, colorDamage);

          defender.characterAnimator.PlayDamege();
        }
        else {
          arenaSound.PlaySoundByEnum(Sfx.SoundCharacterType.Damege, false);
          flashTextCharacter.FlashPlayerText(textFlash, durationFlashLabel, colorDamage);
          defender.characterAnimator.PlayDamege();
        }
      };

      // ------------------

      if (battleMessage.Length == 1) { // Если удар по одному персонажу
        var message = battleMessage[0];
        // Each branch adds this entry to the log before its animation starts, then calls PlayAfter
        // either when the animation ends or inside the animation callback.
        var battleItemInfo = new AR_RPG.Scripts.Arena.BattleLogScripts.BattleLogScroller.BattleItemInfo();

        // If magicHit is null on a magic attack, no branch plays; the same holds for a null
        // physHit on a physical attack. Only the final wait runs.
        if (isMagic) {
          if (message.magicHit != null) {
            // ________________ Fail _______________
            if (message.magicHit.fail) {
              // Fail is checked before miss, so a hit flagged as both is treated as Fail. Only the
              // attacker animates, and nothing reaches the defender.
              battleItemInfo.actionType = AR_RPG.Scripts.Arena.BattleLogScripts.BattleLogScroller.ActionType.Fail;
              battleItemInfo.slotThing = message.itemSlot;
              battleItemInfo.isPlayer = playerAttack;
              battleLog.AddItem(battleItemInfo);

              arenaSound.PlaySoundByEnum(Sfx.SoundCharacterType.Fail, playerAttack);
              yield return attacker.characterAnimator.PlayFail();
              battleItemInfo.PlayAfter();
            }
            // ________________ Miss _______________
            else if (message.magicHit.miss) {
              // PlayArt1 receives two callbacks. The first completes the log entry, plays the
              // MagicAttack sound and shows the miss label. The second makes the defender dodge.
              battleItemInfo.actionType = AR_RPG.Scripts.Arena.BattleLogScripts.BattleLogScroller.ActionType.Miss;
              battleItemInfo.slotThing = message.itemSlot;
              battleItemInfo.isPlayer = playerAttack;
              battleLog.AddItem(battleItemInfo);

              yield return attacker.characterAnimator.PlayArt1(() => {
                battleItemInfo.PlayAfter();
                arenaSound.PlaySoundByEnum(Sfx.SoundCharacterType.MagicAttack, playerAttack);
                OnFlashTextMiss(message);
              }, () => {
                OnMissAction(false);
              });
            }
            // ________________ Damage _______________
            else {
              // The logged damageCount and the flashed number both come from magicHit.damage.
              battleItemInfo.actionType = AR_RPG.Scripts.Arena.BattleLogScripts.BattleLogScroller.ActionType.Damage;
              battleItemInfo.slotThing = message.itemSlot;
              battleItemInfo.isPlayer = playerAttack;
              battleItemInfo.damageCount = message.magicHit.damage;
              battleLog.AddItem(battleItemInfo);

              yield return attacker.characterAnimator.PlayArt1(() => {
                battleItemInfo.PlayAfter();
                arenaSound.PlaySoundByEnum(Sfx.SoundCharacterType.MagicAttack, playerAttack);
                OnHitAction(message);
              });
            }
          }
        }
        else {
          if (message.physHit != null) {
            // ______________________ Miss, Fail ______________________
            if (message.physHit.miss || message.physHit.fail) {
              // Unlike the magic path, a physical miss and a physical fail are both logged as Miss
              // and played the same way.
              battleItemInfo.actionType = AR_RPG.Scripts.Arena.BattleLogScripts.BattleLogScroller.ActionType.Miss;
              battleItemInfo.slotThing = message.itemSlot;
              battleItemInfo.isPlayer = playerAttack;
              battleLog.AddItem(battleItemInfo);

              yield return attacker.characterAnimator.PlayAttack1(() => {
                battleItemInfo.PlayAfter();
                arenaSound.PlaySoundByEnum(Sfx.SoundCharacterType.PhysAttackOne, playerAttack);
                OnFlashTextMiss(message);
              }, () => {
                OnMissAction(false);
              });
            }
            // ______________________ Damage ______________________
            else {
              battleItemInfo.actionType = AR_RPG.Scripts.Arena.BattleLogScripts.BattleLogScroller.ActionType.Damage;
              battleItemInfo.slotThing = message.itemSlot;
              // damageCount comes from physHit.damage, the same value OnHitAction flashes.
              battleItemInfo.damageCount = message.physHit.damage;
              battleItemInfo.isPlayer = playerAttack;
              battleLog.AddItem(battleItemInfo);

              yield return attacker.characterAnimator.PlayAttack1(() => {
                battleItemInfo.PlayAfter();
                arenaSound.PlaySoundByEnum(Sfx.SoundCharacterType.PhysAttackOne, playerAttack);
                OnHitAction(message);
              });
            }
          }
        }
      }

      // This pause runs on every path, so PlayAttackCoroutine's OnEnd fires at least 0.5 s after
      // the animation coroutine returns.
      yield return new WaitForSeconds(0.5f);
    }


    /// <summary>
    /// Invokes OnEndPlayLog only when a handler is assigned.
    /// </summary>
    void ActionOnEndPlay() {
      if (OnEndPlayLog != null)
        OnEndPlayLog();
    }
  }
}
