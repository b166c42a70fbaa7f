/*
 * Editor-creatable asset holding a serialized list of WeaponItem records.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Weapon/ItemList")]
public class WeaponItemList : ScriptableObject
{
    public List<WeaponItem> WeaponList;
}
