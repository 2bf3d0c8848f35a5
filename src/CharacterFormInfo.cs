using UnityEngine;

/// <summary>
/// Sits on one form's model of an enemy (robot or alt) and holds the weapon that form uses.
/// </summary>
public class CharacterFormInfo : MonoBehaviour
{
    public CharacterForm form;
    public Transform weaponNode;

    private GameObject weapon;

    /// <summary>
    /// The weapon follows weaponNode, or the form's own object without one. A weapon this form already holds, from
    /// a pooled enemy's earlier use, is taken off and destroyed.
    /// </summary>
    public void AttachWeaponObject(GameObject weaponObject)
    {
        if (weapon != null)
        {
            weapon.transform.parent = null;
            Destroy(weapon);
        }
        weapon = weaponObject;
        weapon.transform.parent = weaponNode != null ? weaponNode : transform;
        weapon.transform.localPosition = Vector3.zero;
        weapon.transform.localRotation = Quaternion.identity;
    }
}
