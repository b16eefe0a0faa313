/*
 * Keeps the command panel's row of pooled charge objects. The charge at index centerPosition sits
 * on the launch pivot; the ones before it are laid out leftward from the left pivot and the ones
 * after it rightward from the right pivot. Aggregator events initialize, extend, clear and enable
 * the row. The UI button methods move the selection or launch the selected charge, and then redraw
 * the row. InitializeCommandPanel must arrive first, because it resolves the pivots, pool and bomb
 * button from the injected cache.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Events;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Level;
using Assets.Scripts.SelfEventSystem;
using Assets.Scripts.Share;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Extensions;
using Zenject;

namespace Assets.Scripts.Controllers
{
	public class CommandPanelController : MonoEventBehavior, IEvent, IEvent<InitializeCommandPanel, bool, ChargeCount[]>, IEvent<AddNewChargesOnBoard, ChargeCount[]>, IEvent<DestroyAllChargesCommandPanel>, IEvent<SetButtonStateCommandPanel, bool>, IEvent<LeftButtonPressCommandPanel>, IEvent<RightButtonPressCommandPanel>, IEvent<SetBombButtonStateCommandPanel, bool>
	{
		/// <summary>
		/// Ordered row of on-board charges; list order is the left-to-right layout order.
		/// </summary>
		private readonly List<GameObject> charges = new List<GameObject>();

		private IGameObjectPool<GameObjectTypes> gameObjectPool;

		private Vector3 chargePivotPointPosition;

		private Vector3 leftBoardPivotPosition;

		private Vector3 rightBoardPivotPosition;

		/// <summary>
		/// Index in charges of the charge currently on the launch pivot.
		/// </summary>
		private int centerPosition;
		private bool btnEnabled = true;
		private GameObject selectedCharge;

		private bool isDemo;

		private GameObject bombButton;
		[Inject]
		private readonly IGenericGameObjectCache<GameObjectTypes> gameObjectCache;

		public void InitializeGameObjects()
		{
			chargePivotPointPosition = gameObjectCache.GetSingleGameObjectChecked(GameObjectTypes.ChargePivotPoint).transform.position;
			leftBoardPivotPosition = gameObjectCache.GetSingleGameObjectChecked(GameObjectTypes.ElectronLeftBoardPivot).transform.position;
			rightBoardPivotPosition = gameObjectCache.GetSingleGameObjectChecked(GameObjectTypes.PositronRightBoardPivot).transform
				.position;
			gameObjectPool = gameObjectCache.GetSingleGameObjectChecked(GameObjectTypes.Level).GetInterfaceChecked<IGameObjectPool<GameObjectTypes>>();
			bombButton = gameObjectCache.GetSingleGameObject(GameObjectTypes.BombButton);
			bombButton.SetActive(false);
		}

		private void InitializeCenterPosition()
		{
			// Picks the middle, or the upper middle for even counts: 5 charges give 2, and 4
			// charges also give 2.
			centerPosition = charges.Count / 2;
		}

		private void DrawChargesOnBoard()
		{
			int count = charges.Count;
			if (count > 0)
			{
				// Example with 5 charges and centerPosition 2: index 1 sits on the left pivot and
				// index 0 sits 4 units further left. Index 3 sits on the right pivot and index 4
				// sits 4 units right of it. The center charge is placed by DrawLaunchCharge.
				int lastLeft = centerPosition - 1;
				for (int i = 0; i <= lastLeft; i++)
				{
					GameObject charge = charges[i];
					charge.transform.position = leftBoardPivotPosition - new Vector3(4f * (lastLeft - i), 0f, 0f);
				}
				int firstRight = centerPosition + 1;
				for (int j = firstRight; j < count; j++)
				{
					GameObject charge = charges[j];
					charge.transform.position = rightBoardPivotPosition + new Vector3(4f * (j - firstRight), 0f, 0f);
				}
			}
		}

		private void DrawLaunchCharge()
		{
			if (charges.Count > 0)
			{
				selectedCharge = charges[centerPosition];
				selectedCharge.transform.position = chargePivotPointPosition;
				selectedCharge.SetActive(true);
				// The charge's own controller handles this event by initializing itself and
				// starting its shaking.
				aggregator.Publish(InitializeLaunchCharge.Tag, selectedCharge);
			}
		}

		private void AddCharges(ChargeCount[] chargesCount)
		{
			// For each positive count, the scan moves forward past charges of the same type. It
			// inserts the new block at the first position holding a different type, or at the end.
			// Example: row [A,A,B] plus 2 of A inserts both at index 2, giving A,A,A,A,B.
			int index = -1;
			foreach (ChargeCount chargeCount in chargesCount)
			{
				if (chargeCount.Count <= 0)
				{
					continue;
				}
				GameObjectTypes chargeType = GameObjectTypes.Empty;
				GameObject charge;
				do
				{
					index++;
					charge = (index < charges.Count) ? charges[index] : null;
					if (charge != null)
					{
						chargeType = charge.GetGameObjectType<GameObjectTypes>();
					}
				}
				while (chargeType == chargeCount.ChargeType && charge != null);
				for (int j = 0; j < chargeCount.Count; j++)
				{
					charge = gameObjectPool.GetObjectFromPool(chargeCount.ChargeType);
					charge.SetActive(true);
					charges.Insert(index, charge);
					// The new charge's controller responds by hiding its colliders and particles
					// while it waits on the board.
					aggregator.Publish(InitializeOnBoardCharge.Tag, charge);
				}
				// Leaves index on the last inserted charge, so the next scan starts right after
				// this block.
				index += (int)chargeCount.Count - 1;
			}
			// Insertions shift indices, so the selected object's position is looked up again to
			// keep it selected.
			if (selectedCharge != null)
			{
				centerPosition = charges.IndexOf(selectedCharge);
			}
		}

		private void ReturnChargeOnBoard(GameObject charge)
		{
			aggregator.Publish(ReturnOnBoardCharge.Tag, charge);
		}

		private void DestroyAllCharges()
		{
			charges.Foreach(delegate(GameObject c)
			{
				// Objects go back to the pool, but selectedCharge keeps its old reference.
				gameObjectPool.ReturnObjectToPool(c);
			});
			charges.Clear();
		}

		private void DoLaunchButtonPressed()
		{
			// The event is published before removal, so listeners still get the launched charge.
			// Example: 3 charges with center 2 leave 2 charges, and the center is clamped to 1.
			aggregator.Publish(LaunchBtnPressedCommandPanel.Tag, selectedCharge);
			charges.Remove(selectedCharge);
			if (centerPosition >= charges.Count && centerPosition > 0)
			{
				centerPosition--;
			}
			// With an empty row, the DrawLaunchCharge call below does nothing.
			if (charges.Count == 0)
			{
				aggregator.Publish(HasNoChargesCommandPanel.Tag);
			}
			DrawChargesOnBoard();
			DrawLaunchCharge();
		}
		public void OnLaunchButtonPressed()
		{
			// Applies the same demo and button gate as IsBtnsAvailable.
			if (!isDemo&&btnEnabled)
				DoLaunchButtonPressed();
		}

		private void DoBombButtonPressed()
		{
			aggregator.Publish(BombButtonPressedCommandPanel.Tag);
		}

		private bool IsBtnsAvailable()
		{
			return !isDemo && btnEnabled;
		}

		public void OnBombButtonPressed()
		{
			if (!IsBtnsAvailable())
			{
				return;
			}
			DoBombButtonPressed();
		}

		private void LeftButtonPressed()
		{
			// The old selection is returned to board-shaking mode, the charge on its left becomes
			// selected, and the redraw places the old one in the right-hand group.
			if (centerPosition > 0 && selectedCharge != null)
			{
				centerPosition--;
				ReturnChargeOnBoard(selectedCharge);
				DrawChargesOnBoard();
				DrawLaunchCharge();
			}
		}

		private void DoLeftButtonPressed()
		{
			// Needs at least two charges. The Do variants skip the demo and button gate, and the
			// aggregator press events call them directly.
			if (charges.Count > 1)
			{
				LeftButtonPressed();
			}
		}

		public void OnLeftButtonPressed()
		{
			if (!IsBtnsAvailable())
			{
				return;
			}
			DoLeftButtonPressed();
		}

		private void RightButtonPressed()
		{
			if (centerPosition < charges.Count - 1 && selectedCharge != null)
			{
				centerPosition++;
				ReturnChargeOnBoard(selectedCharge);
				DrawChargesOnBoard();
				DrawLaunchCharge();
			}
		}

		public void DoRightButtonPressed()
		{
			if (charges.Count > 1)
			{
				RightButtonPressed();
			}
		}

		public void OnRightButtonPressed()
		{
			if (!IsBtnsAvailable())
			{
				return;
			}
			DoRightButtonPressed();
		}

		public void Handle(InitializeCommandPanel tevent, bool inIsDemo, ChargeCount[] inChargeCounts)
		{
			// Order matters: resolve scene objects, fill the row, choose the middle, lay out, then
			// select the launch charge.
			InitializeGameObjects();
			isDemo = inIsDemo;
			AddCharges(inChargeCounts);
			InitializeCenterPosition();
			DrawChargesOnBoard();
			DrawLaunchCharge();
			if (charges.Count == 0)
			{
				aggregator.Publish(HasNoChargesCommandPanel.Tag);
			}
		}

		public void Handle(AddNewChargesOnBoard tevent, ChargeCount[] inChargeCounts)
		{
			// If the row already had charges, the current selection stays, with AddCharges
			// correcting its index. Only a row that was empty gets a new middle and a launch
			// charge.
			bool hadCharges = charges.Count > 0;
			AddCharges(inChargeCounts);
			if (!hadCharges && charges.Count > 0)
			{
				InitializeCenterPosition();
			}
			DrawChargesOnBoard();
			if (!hadCharges && charges.Count > 0)
			{
				DrawLaunchCharge();
			}
		}

		public void Handle(DestroyAllChargesCommandPanel tevent)
		{
			DestroyAllCharges();
		}

		public void Handle(SetButtonStateCommandPanel tevent, bool state)
		{
			btnEnabled = state;
			// Shows or hides every direct child of the panel together with the flag.
			foreach (Transform item in gameObject.transform)
			{
				item.gameObject.SetActive(state);
			}
		}
		public void Handle(LeftButtonPressCommandPanel tevent)
		{
			DoLeftButtonPressed();
		}

		public void Handle(RightButtonPressCommandPanel tevent)
		{
			DoRightButtonPressed();
		}

		public void Handle(SetBombButtonStateCommandPanel tevent, bool state)
		{
			// Toggles the bomb button that InitializeGameObjects hides at start.
			bombButton.SetActive(state);
		}
	}
}
