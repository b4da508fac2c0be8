/*
 * Holds an e-mail and a player name as serialized fields, read and written through properties or
 * set together by SaveData; Awake makes the most recently awoken instance the static Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using GameSparks.Core;

public class FBData : MonoBehaviour
{
    [SerializeField] private string email;
    [SerializeField] private string namePlayer;
   

    public string Email
    {
        get { return email; }
        set { email = value; }
    }
    public string NamePlayer
    {
        get { return namePlayer; }
        set { namePlayer = value; }
    }

	public static FBData Instance { get; private set; }

	private void Awake()
    {
		Instance = this;
	}



	

    public void SaveData(string newEmail,string newPlayer)
    {
        email = newEmail;
		namePlayer = newPlayer;
	}
}
