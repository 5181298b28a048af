/*
 * Keeps score and elapsed time while activeScore is set. ChangeInRotation adds 10 × multiplier ×
 * bonusTime and advances a circle sprite, ResetTimer refills a gauge whose draining steps
 * bonusTime down from 10, and FixedUpdate counts time and resets the multiplier state once
 * timerJauge seconds pass without ResetTimer. texts[0] is the score, 1 to 4 the bonus tiers, 5 the
 * multiplier label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreScript : MonoBehaviour {

	private float score;

	private int rotationMultiplier;
	private int rotationCount;
	private int bonusRotation;

	private bool onFire;

	private bool jaugeOK;
	private bool scoreOK;

	//référence au perso pour fin chrono
	private GameObject character;
    private CharacterControllerScript charaScript;

	public Text[] texts;

	public bool activeScore;

	public int timerJauge;
	
	public GameObject activateTextBonus;

	public Slider jauge;

	private float timeElapsed;

	private float timeLastRotation;
	private float timeNextRotation;

	private float timeCooldownMulti;

	private int minutes;
	private int seconds;


	private string timeDeath;

	private int bonusTime;

	public Sprite[] tabCercles;
	public Image cercleMulti;
	public Image cercleBG;
	private int indiceCercle;

	// Use this for initialization
	void Start () 
	{
		score = 0;
		bonusRotation = 10;

		rotationMultiplier = 1;
		rotationCount = 0;

		texts[0].text = "0";

		timeElapsed = 0;

		bonusTime = 1;

		indiceCercle = 0;

		character = Bibliotheque.bibliotheque["character"];
        charaScript = character.GetComponent<CharacterControllerScript>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(activeScore)
		{
			if(jaugeOK)
			{
				// Checks run from high to low and the last match wins: at 4.0 the first sets 4 and
				// the second 3, so bonusTime ends at 3 with text 3 shown.
				jauge.value -= Time.deltaTime;

				if(jauge.value <= 7.5f)
				{
					bonusTime = 4;

					texts[1].enabled = false;
					texts[2].enabled = true;
				}


				if(jauge.value <= 5f)
				{
					bonusTime = 3;
					texts[2].enabled = false;
					texts[3].enabled = true;

				}

				if(jauge.value <= 2.5)
				{
					bonusTime = 2;
					texts[3].enabled = false;
					texts[4].enabled = true;
				}

				if(jauge.value <= 0)	//0%
				{
					jaugeOK = false;
					bonusTime = 1;
					texts[4].enabled = false;
					texts[1].enabled = false;
				}
			}

			if(scoreOK)
			{

			}
		}
	}

	private void FixedUpdate()
	{
		if(activeScore && !charaScript.getIsEnded())
		{
			timeElapsed += Time.fixedDeltaTime;
			timeCooldownMulti += Time.fixedDeltaTime;

			minutes = Mathf.FloorToInt(timeElapsed / 60);
			// Whole minutes and leftover seconds: 125.7 s gives 2 and 5, formatted as 002:05.
			seconds = Mathf.FloorToInt(timeElapsed - minutes * 60);

			timeDeath = string.Format("{0:D3}:{1:D2}", minutes, seconds);


			//on reset si les 4 rotations pas faites à temps + reset de la jauge d'ailleurs !
			if(timeCooldownMulti > timerJauge && rotationMultiplier > 0)
			{
				// Multiplier, circle sprites and gauge go back to their starting state.
				rotationMultiplier = 1;
				rotationCount = 0;
				texts[5].text = (10 * rotationMultiplier).ToString();
				timeCooldownMulti = 0;


				cercleMulti.sprite = tabCercles[0];
				cercleBG.sprite = tabCercles[0];
				indiceCercle = 0;



				jauge.gameObject.SetActive(false);
				jauge.value = jauge.maxValue;
			}
		}
	}

	public void ChangeInRotation()
	{
		if(activeScore)
		{
			scoreOK = true;
			activateTextBonus.GetComponent<ActivateText>().Activate();
			// With the multiplier at 1, a rotation right after ResetTimer adds 10 × 1 × 10 = 100.
			AddScore(bonusRotation * rotationMultiplier * bonusTime);


			if(rotationMultiplier < 10)
			{
				rotationCount++;
				indiceCercle++;

				// indiceCercle cycles 1 to 8: at 4 the background becomes sprite 4, and on
				// reaching 9 it becomes sprite 8 and the index wraps to 1; tabCercles needs at
				// least ten entries.
				if(indiceCercle == 4)
					cercleBG.sprite = tabCercles[4];

				if(indiceCercle == 9)
				{
					cercleBG.sprite = tabCercles[8];
					indiceCercle = 1;
				}

				cercleMulti.sprite = tabCercles[indiceCercle];
			}
		}
	}

	public void ResetTimer()
	{
		if(activeScore)
		{
			timeCooldownMulti = 0;

			jauge.gameObject.SetActive(true);
			jauge.value = jauge.maxValue;

			// The top bonus lasts until the gauge first drops to 7.5 or below.
			bonusTime = 10;

			//remet tous les textes bonus
			texts[1].enabled = true;
			for(int i = 2 ; i < 5 ; i++)
			{
				texts[i].enabled = false;
			}

			jaugeOK = true;

			if(rotationMultiplier == 1)
			{
				texts[5].text = "10";
			}

			else
			{
				texts[5].text = (10 * rotationMultiplier).ToString();
			}

			if(rotationMultiplier == 10)
				cercleMulti.sprite = tabCercles[9];
		}
	}

	private void AddScore (int value)
	{
		score += value;

    	// F0 prints the float score without decimals.
    	texts[0].text = score.ToString("F0");
	}

	public float getTimeElapsed()
	{
		return timeElapsed;
	}


	public string getTimeDeath()
	{
		return timeDeath;
	}

	public float getScore()
	{
		return score;
	}
}
