/*
 * Electron charge controller that adds nothing to ChargeController.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Controllers
{
	public class ElectronController : ChargeController
	{
	}
}
