/*
 * Empty component class that adds no fields or behaviour to its object.
 */
using UnityEngine;

public class EvaluationScreenO : MonoBehaviour
{
}
