// Stand-in for the IP-based country detection asset's CountryData (its country table; nothing of it is used).
using UnityEngine;

public class CountryData : MonoBehaviour
{
}
