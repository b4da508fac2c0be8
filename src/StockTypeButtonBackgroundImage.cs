/*
 * Declares an empty MonoBehaviour with no fields or methods, so attaching it adds no behavior.
 */
using UnityEngine;
using UnityEngine.UI;
using StockButton;

public class StockTypeButtonBackgroundImage : MonoBehaviour 
{
	
}
