/*
 * Guest-user outcomes fixed explicitly at 0 to 3, so reordering keeps their numbers.
 */
namespace Ixdalor
{
    public enum MobageFacebookGuestUserStatus
    {
        Error = 0,
        NewEmailAddress = 1,
        TakenEmailAddress = 2,
        Cancelled = 3,
    }
}
