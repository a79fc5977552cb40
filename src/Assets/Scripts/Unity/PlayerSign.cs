using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class PlayerSign : MonoBehaviour
{
}
