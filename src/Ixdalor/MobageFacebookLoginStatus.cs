/*
 * Login outcomes fixed explicitly at 0 to 4; Success, at zero, is the default.
 */
namespace Ixdalor
{
    public enum MobageFacebookLoginStatus
    {
        Success = 0,
        Error = 1,
        NewEmailAddress = 2,
        TakenEmailAddress = 3,
        Cancelled = 4,
    }
}
