/*
 * Declares the game's event types as empty subclasses of the generic Event base. Each one passes
 * its own class as the first type argument, so every event is a separate type. Any further type
 * arguments name the value types that go with that event, such as a GameObject, a flag with an
 * array of ChargeCount, or a pair of floats. The classes declare no members, so all behaviour
 * comes from the Event base and from the code that raises or handles them.
 */
namespace Assets.Scripts.Events
{
    using Assets.Scripts.SelfEventSystem;
    using Assets.Scripts.Share;
    using Assets.Scripts.Level;
    using UnityEngine;
    using UnityEngine.UI;
    using System;
    using System.Collections;
    using Assets.Scripts.Interfaces;

    /// <summary>
    /// Events with only the self type argument carry no extra values; the type alone tells a
    /// handler what happened.
    /// </summary>
    public class TakeManaEvent : Event<TakeManaEvent>
    {

    }

    public class CharacterSwipeEvent : Event<CharacterSwipeEvent>
    {

    }

    public class ManaBreakEvent : Event<ManaBreakEvent>
    {

    }

    /// <summary>
    /// These three pool-related events are each typed by a single GameObject.
    /// </summary>
    public class DisableEvent : Event<DisableEvent, GameObject>
    {
    }

    public class GetObjectFromPoolEvent : Event<GetObjectFromPoolEvent, GameObject>
    {
    }

    public class ReturnObjectToPoolEvent : Event<ReturnObjectToPoolEvent, GameObject>
    {
    }

    public class EnemyHmEvent : Event<EnemyHmEvent>
    {
    }

    public class EnemyKillEvent : Event<EnemyKillEvent>
    {
    }

    public class KingEnemyKillEvent : Event<KingEnemyKillEvent>
    {
    }

    public class NewCheckPoint : Event<NewCheckPoint>
    {
    }

    public class StartGame : Event<StartGame>
    {
    }

    public class GetUnderLimitBottleEvent : Event<GetUnderLimitBottleEvent>
    {
    }

    public class WinEvent : Event<WinEvent>
    {
    }

    public class TurbineOnEvent : Event<TurbineOnEvent>
    {

    }

    public class SlideWinEvent : Event<SlideWinEvent>
    {
    }

    public class SlideWinEventWithRateScene : Event<SlideWinEventWithRateScene>
    {
    }

    public class SlideWinEventWithCongratulationsAndRateScene : Event<SlideWinEventWithCongratulationsAndRateScene>
    {
    }

    public class GameObjectBreakEvent : Event<GameObjectBreakEvent>
    {
    }

    /// <summary>
    /// Typed by an IGameObjectPool keyed by GameObjectTypes plus an Action delegate.
    /// </summary>
    public class GameObjectExplodeEvent : Event<GameObjectExplodeEvent, IGameObjectPool<GameObjectTypes>, Action>
    {
    }

    public class MirrorBreakSoundEvent : Event<MirrorBreakSoundEvent>
    {
    }

    public class WallBreakSoundEvent : Event<WallBreakSoundEvent>
    {
    }

    public class UFOBreakEvent : Event<UFOBreakEvent>
    {

    }

    public class LevelCompleteSlideEndEvent : Event<LevelCompleteSlideEndEvent>
    {

    }

    public class GameShotEvent : Event<GameShotEvent>
    {

    }

    public class DoubleEvent : Event<DoubleEvent>
    {

    }

    public class UFOAppearEvent : Event<UFOAppearEvent>
    {
    }

    public class ButtonClickEvent : Event<ButtonClickEvent>
    {

    }

    /// <summary>
    /// Typed by a bool and an array of ChargeCount, the type-and-count pairs defined in the Level
    /// namespace.
    /// </summary>
    public class InitializeCommandPanel : Event<InitializeCommandPanel, bool, ChargeCount[]>
    {

    }

    public class PressX2Button : Event<PressX2Button>
    {

    }

    /// <summary>
    /// Pairs a GameObjectTypes pool with ChargeCount entries; ShowAddLevelBombPanel below uses the
    /// same two type arguments.
    /// </summary>
    public class ShowAddLevelChargesPanel : Event<ShowAddLevelChargesPanel, IGameObjectPool<GameObjectTypes>, ChargeCount[]>
    {

    }

    /// <summary>
    /// Typed by ChargeCount entries only, as is AddNewBombOnBoard.
    /// </summary>
    public class AddNewChargesOnBoard : Event<AddNewChargesOnBoard, ChargeCount[]>
    {

    }

    public class ShowPurchaseX2Panel : Event<ShowPurchaseX2Panel>
    {

    }

    public class ChangeX2 : Event<ChangeX2>
    {

    }

    public class PressBombButton : Event<PressBombButton>
    {

    }

    public class ShowAddLevelBombPanel : Event<ShowAddLevelBombPanel, IGameObjectPool<GameObjectTypes>, ChargeCount[]>
    {

    }

    public class AddNewBombOnBoard : Event<AddNewBombOnBoard, ChargeCount[]>
    {

    }

    public class ShowPurchaseBombPanel : Event<ShowPurchaseBombPanel>
    {

    }

    public class ChangeBomb : Event<ChangeBomb>
    {

    }

    public class LaunchBtnPressedCommandPanel : Event<LaunchBtnPressedCommandPanel, GameObject>
    {

    }

    public class DestroyAllChargesCommandPanel : Event<DestroyAllChargesCommandPanel>
    {

    }

    /// <summary>
    /// Typed by a single bool, as is SetBombButtonStateCommandPanel.
    /// </summary>
    public class SetButtonStateCommandPanel : Event<SetButtonStateCommandPanel, bool>
    {

    }

    public class LeftButtonPressCommandPanel : Event<LeftButtonPressCommandPanel>
    {

    }

    public class RightButtonPressCommandPanel : Event<RightButtonPressCommandPanel>
    {

    }

    public class HasNoChargesCommandPanel : Event<HasNoChargesCommandPanel>
    {

    }

    public class BombButtonPressedCommandPanel : Event<BombButtonPressedCommandPanel>
    {

    }

    public class SetBombButtonStateCommandPanel : Event<SetBombButtonStateCommandPanel, bool>
    {

    }

    public class BombExlpode : Event<BombExlpode>
    {

    }

    public class CollapsarExlpode : Event<CollapsarExlpode>
    {

    }

    /// <summary>
    /// The charge events from here through ActivateDustCharge are each typed by one GameObject.
    /// </summary>
    public class InitializeOnBoardCharge : Event<InitializeOnBoardCharge, GameObject>
    {

    }

    public class ReturnOnBoardCharge : Event<ReturnOnBoardCharge, GameObject>
    {

    }

    public class InitializeLaunchCharge : Event<InitializeLaunchCharge, GameObject>
    {

    }

    public class LaunchCharge : Event<LaunchCharge, GameObject>
    {

    }

    public class LowSpeedCharge : Event<LowSpeedCharge, GameObject>
    {

    }

    public class DestroyCharge : Event<DestroyCharge, GameObject>
    {

    }

    public class ActivateDustCharge : Event<ActivateDustCharge, GameObject>
    {

    }

    /// <summary>
    /// Generic over the enum type: the struct and IConvertible constraint admits enums such as
    /// GameObjectTypes, and the Func builds an IEnumerator from a GameObject, the shape Unity's
    /// StartCoroutine accepts.
    /// </summary>
    public class RunCoroutineEvent<TGameObjectTypeEnum> : Event<RunCoroutineEvent<TGameObjectTypeEnum>, TGameObjectTypeEnum, Func<GameObject, IEnumerator>>
                                                                where TGameObjectTypeEnum : struct, IConvertible
    {

    }

    public class SetSpeedEvent : Event<SetSpeedEvent, float>
    {

    }

    /// <summary>
    /// The three touch events are each typed by two floats, while SetSpeedEvent above takes one.
    /// </summary>
    public class TouchPressedEvent : Event<TouchPressedEvent, float, float>
    {
    }

    public class TouchMoveEvent : Event<TouchMoveEvent, float, float>
    {
    }

    public class TouchReleasedEvent : Event<TouchReleasedEvent, float, float>
    {
    }
}
