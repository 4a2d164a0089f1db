/*
 * Runs a level as a queue of cars: each carsset pairs a car with an objective count that must
 * reach zero before the next car is activated. inIt starts car 0. Update then advances carno,
 * shows instructions and, on bus levels, releases the frozen bus. After the last car it reports
 * the win to LevelManager once.
 */
using Stores;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


[System.Serializable]
public class carsset
{
	public GameObject car;
	public int carobjectives;
}

public class LevelsScript : MonoBehaviour
{

	/// <summary>
	/// Index of the next car to activate; after inIt it is already one past the active car.
	/// </summary>
	int carno = 0;
	public bool isBusLevel;
	public carsset[] cars;

	public GameObject CarLevelInstruction;
	public GameObject BusLevelInstruction;

	public GameObject Bus;

	bool istart;

	bool iswin;

	void Start ()
	{
		inIt ();
	}

	void inIt ()
	{
		Debug.Log ("Car active.");
		cars [carno].car.SetActive (true);
		GameManager.Instance.CarObjectives = cars [carno].carobjectives;
		carno++;
		if (isBusLevel) {
			Bus.SetActive (true);
			// The bus stays frozen until the game starts, when wait releases it after 0.5 s.
			Bus.GetComponent<Rigidbody> ().isKinematic = true;
			Bus.GetComponent<RCC_CarControllerV3> ().enabled = false;
			Bus.GetComponent<RCC_AICarController> ().enabled = false;
		}
	}

	IEnumerator wait ()
	{
		yield return new WaitForSeconds (0.5f);
		Bus.GetComponent<Rigidbody> ().isKinematic = false;
		Bus.GetComponent<RCC_CarControllerV3> ().enabled = true;
		Bus.GetComponent<RCC_AICarController> ().enabled = true;

	}

	void Update ()
	{
		if (!istart) {
			if (GameManager.Instance.isgamestart) {
				if (isBusLevel) {
					istart = true;
					StartCoroutine (wait ());
				}
			}
		}

		if (GameManager.Instance.CarObjectives <= 0) {
		
			if (!iswin) {
				if (carno < cars.Length) {

					if (isBusLevel) {
						BusLevelInstruction.SetActive (true);
						Bus.GetComponent<Rigidbody> ().isKinematic = false;
						Bus.GetComponent<RCC_CarControllerV3> ().enabled = true;
						Bus.GetComponent<RCC_AICarController> ().enabled = true;
					} else {
						// Wraps the instruction counter: with 3 instructions, a count of 3 resets
						// to 0, entry 0 is shown and the count becomes 1.
						if (GameManager.Instance.InstructionCount > (LevelManager.Instance.Instruction.Length - 1)) {
							GameManager.Instance.InstructionCount = 0;
						}
						CarLevelInstruction.GetComponentInChildren<Text> ().text = LevelManager.Instance.Instruction [GameManager.Instance.InstructionCount++];

						CarLevelInstruction.SetActive (true);
					}

					// The finished car stays active for 5 s before it is hidden.
					StartCoroutine (inActvieCar (carno - 1));
					cars [carno].car.SetActive (true);

					GameManager.Instance.CarObjectives = cars [carno].carobjectives;
					carno++;

				} else {
			
					iswin = true;
					LevelManager.Instance.Objectives = 0;
					LevelManager.Instance.OnLevelCheck ();

				}
			}
		}	
	}

	IEnumerator inActvieCar (int num)
	{
		yield return new WaitForSeconds (5f);
		cars [num].car.SetActive (false);
	}
}
