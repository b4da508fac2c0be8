/*
 * Unity component that holds an inspector-assigned state switcher and turn-on state, and has an
 * initializer taking an unlocked flag and a floor.
 */
using UnityEngine;
using MStates;

namespace OfficeWorld.Unlockable{
	public class TutorialPerson : MonoBehaviour {

        [SerializeField] protected StateSwitcher stateSwitcher;
        [SerializeField] protected State turnOn;

		public void Initialize(bool unlocked, Floor floor){
        }
		
	}
}
