/// <summary>
/// Two weapon slots, Primary at zero, so an unset field means Primary.
/// </summary>
public enum EnemyWeaponSlot
{
    Primary,
    Secondary
}
