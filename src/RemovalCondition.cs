/*
 * A Condition subtype that DetachedComponent evaluates before a placed part may be dragged out.
 */
using UnityEngine;

public class RemovalCondition : Condition {
	
}
