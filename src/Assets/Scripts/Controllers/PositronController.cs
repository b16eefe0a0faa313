/*
 * A charge controller whose PlusSign is always true.
 */
namespace Assets.Scripts.Controllers
{
    public class PositronController : ChargeController
    {
        public override bool PlusSign
        {
            get { return true; }
        }
    }
}
