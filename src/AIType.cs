/*
 * Lists the AI behaviours, with Standard pinned to 0 and the rest following in order.
 */
using UnityEngine;

public enum AIType
{
    Standard = 0,
    Invader,
    Patrol,
    Defender,
    Convoy,
    ConvoyDefence,
    Ambush,
    Endless
}
