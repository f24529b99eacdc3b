/*
 * Bank direction: left, right, or None when not banking.
 */
using UnityEngine;

enum BankDirection
{
	Left,
	Right,
	None
}
