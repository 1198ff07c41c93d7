/*
 * Represents one offer row in the mission list: it stores the goods, destination, carriage count
 * and rewards, and paints its background by whether the train can take it. Init with arguments
 * fills the row for MissionController, and the argument-less Init only repaints. OnClick either
 * selects the offer through MissionController or opens the reselect screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionObject : MonoBehaviour {
    public Image fon;
    public Sprite okFon;
    public Sprite neOkFon;
    public Sprite selectFon;
    public Image targetMission;
    public Text missionName;
    public Text goodName;
    public Text carriedgeCount;
    public Text rewardGoldText;
    public Text rewardXpText;

    public int rewardXp;
    public int rewardGold;
    public int countCarredge;
    public string nameTarget;
    public string nameGoods;
    public GameObject reselectScreen;
    public bool isSelected = false;
    public bool iscCanCheck;


    public void Init(Sprite missionSprite, string name, string target, int count, int rewardGoldTemp, int rewardXpTemp) {

        nameGoods = name;
        countCarredge = count;
        // Gold is the base times the carriage count plus 0 to 9 random coins, since integer Range
        // excludes 10: base 20 with 3 carriages gives 60 to 69. XP gets no random part.
        rewardGold = rewardGoldTemp * countCarredge + Random.Range(0, 10);
        rewardXp = rewardXpTemp * countCarredge;
        nameTarget = target;
        goodName.text = nameGoods;
        missionName.text = nameTarget;
        carriedgeCount.text = countCarredge.ToString();
        rewardGoldText.text = rewardGold.ToString();
        if (rewardXpText != null)
            rewardXpText.text = rewardXp.ToString();
        Init();
    }
    /// <summary>
    /// A selected offer only shows selectFon while the train can carry it; otherwise neOkFon is
    /// shown.
    /// </summary>
    public void Init() {
        if (Check()) {
            fon.sprite = okFon;
            if (isSelected)
                fon.sprite = selectFon;

        } else {
            fon.sprite = neOkFon;
        }
    }
    public bool Check() {
        iscCanCheck = TrainStastController.Instance.stats.carriageCount >= countCarredge;
        return iscCanCheck;
    }
    public void Select() {
        isSelected = true;
        MissionController.Instance.SelectMission(this);
        MissionController.Instance.ApplyMission(nameTarget, nameGoods, rewardGold);

    }
    public void OnClick() {
        if (Check()) {
            Select();
        } else {
            reselectScreen.SetActive(true);
        }
    }
}
