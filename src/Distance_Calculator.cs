/*
 * Fills two race-progress bars from each car's straight-line distance to the destination and shows
 * 1st or 2nd place. PlayerCar, EnemyCar and the total distances are set from outside, and Start
 * takes the destination and bar images from the GameManager on this object. FixedUpdate runs only
 * while TriggerSystem.Timer is set and the game is not over.
 */
using UnityEngine;
using UnityEngine.UI;

public class Distance_Calculator : MonoBehaviour {
	
	GameManager GM;
	internal GameObject PlayerCar;
	internal GameObject EnemyCar;
	GameObject Destination;

	internal float Player_TotalDistance;
	internal float Enemy_TotalDistance;

	float Player_CurrentDistance;
	float Enemy_CurrentDistance;

	float Player_Percent;
	float Enemy_Percent;

	Image PlayerDistanceUI;
	Image EnemyDistanceUI;

	void Start()
	{
		GM = GetComponent<GameManager>();

		Destination = GM.Destination;
		PlayerDistanceUI = GM.uicontroller.Player_Distance;
		EnemyDistanceUI = GM.uicontroller.Enemy_Distance;
	}
	void FixedUpdate()
	{
		if(TriggerSystem.Timer && !GameManager.GameOver)
		{
			Player_CurrentDistance = Vector3.Distance(PlayerCar.transform.position, Destination.transform.position);
			if(!GM.isToturial && EnemyCar != null)
			{
				Enemy_CurrentDistance = Vector3.Distance(EnemyCar.transform.position, Destination.transform.position);
			}

			// The fill is the fraction already covered. For example, a total of 500 and a current
			// distance of 125 gives 0.75.
			PlayerDistanceUI.fillAmount = 1 - (Player_CurrentDistance / Player_TotalDistance);
			// In the tutorial, or with no enemy car, Enemy_CurrentDistance is not updated, so this
			// reuses its last value.
			EnemyDistanceUI.fillAmount = 1 - (Enemy_CurrentDistance / Enemy_TotalDistance);
			if(!GameManager.GM.isToturial){
				if(PlayerDistanceUI.fillAmount > EnemyDistanceUI.fillAmount){
					UIController.UC.Txt_Position.text = "1";
					UIController.UC.Txt_Suffix.text = "st";
				} else {
					UIController.UC.Txt_Position.text = "2";
					UIController.UC.Txt_Suffix.text = "nd";
				}

			}
		} 
	}
}
