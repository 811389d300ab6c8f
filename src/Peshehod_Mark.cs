/*
 * Declares an empty marker component with no fields or behaviour.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class Peshehod_mark : MonoBehaviour
{
}
