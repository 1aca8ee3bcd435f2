/*
 * Scales the front bar horizontally to the player's energy fraction every frame and shows a label
 * when energy is low.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyBar : MonoBehaviour
{
    public RectTransform frontBar;
    public GameObject NoEnergyLabel;

    void Start()
    {
        UpdateBar();
    }

    private void UpdateBar()
    {
		Actor actor = PlayerController.Instance.GetActor();
		float curEnergy = actor.Energy;
		float maxEnergy = actor.MaxEnergy;
		// Clamping keeps the scale from going negative; for example, energy 25 of 100 gives an x
		// scale of 0.25.
		if(curEnergy < 0) {
			curEnergy = 0;
		}

		frontBar.localScale = new Vector3(curEnergy / maxEnergy, 1, 1);
        // The warning reads the raw energy, below the cost of one boost.
        NoEnergyLabel.SetActive(actor.Energy < Actor.CostEnergyRate);
    }

    void Update()
    {
        UpdateBar();
    }
}
