/*
 * Declares an empty component that gets a lazily created shared instance through MonoSingleton.
 */
using UnityEngine;

public class CtripManager : MonoSingleton<CtripManager>
{

}
