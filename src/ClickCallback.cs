/*
 * ClickCallback is the click handler signature, receiving the clicked GameObject, as Button.eClick
 * handlers use.
 */
using UnityEngine;

public delegate void ClickCallback(GameObject target);
