/*
 * Each frame, copies HealthText.healthGui onto the health bar, mapping 0–100 to a fill of 0–1, and
 * latches Isdead once the fill reaches zero. Both steps are skipped when there is no bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetPlayerHealth : MonoBehaviour
{

	public Image healthbar;
	public HealthText ht;
	public bool Isdead;
	// Use this for initialization
	void Start ()
	{
		ht = FindObjectOfType<HealthText> ();
		if (healthbar != null) {
			healthbar.fillAmount = 1;
		}
	}

	// Update is called once per frame
	void Update ()
	{	
		if (healthbar != null) {
			healthbar.fillAmount = ht.healthGui / 100f;
		}

		if (healthbar != null && healthbar.fillAmount <= 0f) {
			if (!Isdead) {
				Isdead = true;
			}
		}
	}

}
