/*
 * Declares a UnityEvent type whose listeners take one string.
 */
using UnityEngine.Events;


public class StringEvent : UnityEvent<string>
{

}
