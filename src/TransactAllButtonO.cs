/*
 * Empty component class with no fields or behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Evvotia_Utilities;

public class TransactAllButtonO : MonoBehaviour
{

}
