/*
 * A Condition subtype that DetachedComponent evaluates to decide whether a dropped part may snap
 * in.
 */
using UnityEngine;

public class PlacementCondition : Condition {
}
