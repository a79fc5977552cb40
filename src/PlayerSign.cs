/*
 * Declares a component with no members and no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerSign : MonoBehaviour
{
}
