/*
 * Empty marker attribute; as a PropertyAttribute, a Unity editor property drawer can be bound to
 * fields marked with it.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute
{

}
