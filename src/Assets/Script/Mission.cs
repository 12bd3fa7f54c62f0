/*
 * Runs one timed mission at a time. startMission copies a MissionGoal's target counts into left.
 * updateCounter lowers them for each reported name, and Update counts the time down. Whichever
 * runs out first calls endMission, which clears the tiles through the PlayingScreen on the same
 * object. targetMissionIndex is static, and -1 means no mission has been started, so both
 * updateCounter and Update do nothing until then.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mission : MonoBehaviour
{
	public static int targetMissionIndex = -1;

	/// <summary>
	/// A null kind is a target met by auto-breaks of any tile rather than by one named icon.
	/// </summary>
	public static MissionGoal[] missions = {
		new MissionGoal (60, new string[] { "icon01" }, new int[] { 10 }),
		new MissionGoal (90, new string[] { "icon02", "icon03" }, new int[] { 8, 8 }),
		new MissionGoal (120, new string[] { null, "icon04" }, new int[] { 6, 10 })
	};

	public Text missionTitleText;
	public Text timerText;
	public Text target1Text;
	public Text target2Text;
	public GameObject target1Image;
	public GameObject target2Image;
	public float timeOver;
	public bool isPaused;

	private bool isOver = true;
	private int[] left;

	public void startMission (int index)
	{
		targetMissionIndex = index;
		MissionGoal goal = missions [index];
		missionTitleText.text = "MISSION " + (index + 1);
		GameObject[] images = { target1Image, target2Image };
		// A copy, so counting down never changes the shared goal, and restarting a mission starts
		// from the full counts.
		left = (int[])goal.counts.Clone ();
		for (int i = 0; i < left.Length; i++) {
			if (goal.kinds [i] != null)
				images [i].GetComponent<Image> ().sprite = Resources.Load<Sprite> ("icon/" + goal.kinds [i]);
		}
		showLeft ();
		timeOver = 0;
		timerText.text = goal.time.ToString ();
		isPaused = false;
		isOver = false;
	}

	public void updateCounter (string name, bool isAutoBreak)
	{
		if (targetMissionIndex == -1 || isOver)
			return;
		MissionGoal goal = missions [targetMissionIndex];
		bool isCleared = true;
		for (int i = 0; i < left.Length; i++) {
			// One call can lower both targets: in mission 3, an auto-break of icon04 lowers both
			// the null slot and the icon04 slot.
			if (left [i] > 0 && (goal.kinds [i] == null ? isAutoBreak : goal.kinds [i] == name))
				left [i]--;
			isCleared &= left [i] == 0;
		}
		showLeft ();
		if (isCleared) {
			target1Text.text = "clear";
			endMission ();
		}
	}

	void Update ()
	{
		if (targetMissionIndex == -1 || isOver || isPaused)
			return;
		timeOver += Time.deltaTime;
		// Ceiling keeps a second on screen until it is fully spent: 60 - 59.2 = 0.8 shows 1, and
		// only at 60 does it reach 0 and end.
		int secondsLeft = System.Math.Max (0, (int)System.Math.Ceiling (missions [targetMissionIndex].time - timeOver));
		timerText.text = secondsLeft.ToString ();
		if (secondsLeft == 0)
			endMission ();
	}

	void showLeft ()
	{
		Text[] texts = { target1Text, target2Text };
		// Only left.Length texts are set, so a one-target mission leaves target2Text as it was.
		for (int i = 0; i < left.Length; i++)
			texts [i].text = left [i].ToString ();
	}

	void endMission ()
	{
		isOver = true;
		GetComponent<PlayingScreen> ().playingModel.cleanTile ();
	}

	/// <summary>
	/// Marks the mission over without clearing tiles, unlike endMission.
	/// </summary>
	public void checkCompletion ()
	{
		isOver = true;
	}
}

public class MissionGoal
{
	public int time;
	public string[] kinds;
	public int[] counts;

	public MissionGoal (int time, string[] kinds, int[] counts)
	{
		this.time = time;
		this.kinds = kinds;
		this.counts = counts;
	}
}
