/*
 * One error code, fixed at 40001 so adding members cannot renumber it.
 */
namespace Ixdalor
{
    public enum BankError
    {
        InvalidStateTransition = 40001,
    }
}
