/*
 * Marks a parking spot with a flag saying whether it is taken.
 */
using UnityEngine;

public class ParkingSpace : MonoBehaviour {

	public bool isOccupied = false;

}
