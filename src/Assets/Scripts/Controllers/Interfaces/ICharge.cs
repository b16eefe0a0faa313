/*
 * Contract pairing a settable float Charge with a read-only PlusSign flag.
 */
namespace Assets.Scripts.Controllers.Interfaces
{
    public interface ICharge
    {
        float Charge { get; set; }
        bool PlusSign { get; }
    }
}
