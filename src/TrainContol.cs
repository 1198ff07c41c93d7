/*
 * Controls the player's train. It turns the accelerator and brake UI sliders into speedValue and
 * brakeValue, tracks whether the train is standing and at a station, and handles doors, horn, halo
 * light, durability damage and subway lighting. Start registers the slider listeners, calls the
 * saver's SetValues, then applies subway ambience. Each Update reads the train's speed to set the
 * standing flags and music, runs DurabilityControl when enabled, and in mission mode keeps forcing
 * the sliders through StopObject until the train stands at a station. Game events are raised and
 * reset through GameManager.GetEvent with AddBool and Clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class TrainContol : MonoBehaviour
{
    /// <summary>
    /// Cached singleton, found lazily by Instance.
    /// </summary>
    static TrainContol _instance;
    /// <summary>
    /// DurabilityManager's table generators also read this flag and return early when it is false.
    /// </summary>
    public bool isUseDurability;

    //Условия торможения
    public float brakeValue = 0f; // Значения от 0.1-0.5
    public float currentSliderValueBrake = 0f;//Проверка на изменения
    public float currentSliderValueAccel = 0f;//Вычисленное значение ползунка Акселератора
    public float prevSliderValueBrake = 0f;//Для проверки на изменение бреймсов
    public float prevSliderValueAccel = 0f;//Для проверки на изменение ускорителя
    public float sndTriggerDelta;//На сколько единиц должно измениться значений, чтобы скрипт исчислил срабатывание триггера.
    public float speedValue = 0f;// Целевая скорость поезда. В м/с высчитывается.
    public bool isDoorOpen = false;//Проверка открытия дверей
    public bool isStations;//Проверка запущен ли положение на станции

    /// <summary>
    /// isStay is true whenever speed is below 1; isStayOnStation also needs isStations. Both reset
    /// once speed reaches 1.
    /// </summary>
    public bool isStayOnStation;//Проверка стоит поезд на станции;
    public bool isStay;
    public GameObject halo;//Ссылка на голографический неоновый свет. Которое можно увидеть только ночью.

    public DurabilityManager durabilityManager;

    public Carriedge[] carriedgeGroup;

    public bool isSubway;

    public bool isNeedChoise;//сьехать с луча
    /// <summary>
    /// Set by StopObject and cleared in Update after the mission ends at a station.
    /// </summary>
    public bool isNeedStay;//нужна для того чтобы искуственно остановить в сабвеях. Для миссии


    /// <summary>
    /// Applied only when isSubway is set: MakeBlack uses costilColor, and MakeDay restores
    /// costilSkybox.
    /// </summary>
    public Material costilSkybox;
    public Color costilColor;


    /// <summary>
    /// Only FindAnimators fills this list; OpenCloseDoor iterates it without calling FindAnimators,
    /// so it must be filled beforehand for the door animations to play.
    /// </summary>
    public List<Animator> trainAnimators;
    /// <summary>
    /// Filled by FindObst and switched by SwitchObst.
    /// </summary>
    public List<NavMeshObstacle> trainDoors;


    public static TrainContol Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType <TrainContol>();
            }
            return _instance;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        AddListener();
        GameManager.Instance.saver.SetValues();
        MakeBlack();
    }

    // Update is called once per frame
    void Update()
    {
        if (TrainStastController.Instance.status.speed < 1f)
        {
            if (isStations)
            {
                isStayOnStation = true;
            }
            else
            {
                // Music plays while the train stands away from a station and stops as soon as it
                // moves; at a station it is left as it is.
                if (!SndGameManager.Instance.sndMusic.isPlaying)
                {
                    SndGameManager.Instance.sndMusic.Play();
                }
            }
            isStay = true;
        }
        else
        {
            if (SndGameManager.Instance.sndMusic.isPlaying)
            {
                SndGameManager.Instance.sndMusic.Stop();
            }
            isStayOnStation = false;
            isStay = false;
        }
        if (isUseDurability)
        {
            DurabilityControl();
        }


        // Forces the accelerator to 0 at a station and to 0.55 elsewhere every frame. Setting a
        // slider fires its listener, which updates speedValue.
        if(MissionController.Instance.isUseMission && isNeedStay)
        {
            if (isStations)
            {
                StopObject(0.0f);
            }
            else
            {
                StopObject(0.55f);
            }
            
            // Once the train stands at a station, the mission ends, the doors toggle, and clearing
            // isNeedStay stops the forcing from the next frame on.
            if (isStayOnStation)
            {
                MissionController.Instance.EndMission();
                OpenCloseDoor();
                isNeedStay = false;
            }
        }
        
    }

    /// <summary>
    /// Must be started with StartCoroutine. After 10 s it closes the doors only if they are still
    /// open.
    /// </summary>
    public IEnumerator CloseDoor()
    {
        yield return new WaitForSeconds(10);
        if (isDoorOpen)
        {
            OpenCloseDoor();
        }
        StopCoroutine("CloseDoor");
    }

    public void AddListener()
    {
        for (int i = 0; i < CanvasManager.Instance.breakSlider.Length; i++)
        {
            Slider sliderTemp = CanvasManager.Instance.breakSlider[i];
            // sliderTemp is declared inside the loop, so each lambda captures its own slider. The
            // lambda ignores its argument and reads that slider's value.
            sliderTemp.onValueChanged.AddListener((float a) => ValueChangeCheckBrake(sliderTemp.value));
        }

        for (int i = 0; i < CanvasManager.Instance.accelerationSlider.Length; i++)
        {
            Slider sliderTemp = CanvasManager.Instance.accelerationSlider[i];
            sliderTemp.onValueChanged.AddListener((float a) => ValueChangeCheckAccel(sliderTemp.value));
        }
    }

    /// <summary>
    /// Rebuilds only when the list is null or empty, keeping Animators under playerParent tagged
    /// TrainAnimator.
    /// </summary>
    public void FindAnimators()
    {
        if(trainAnimators == null || trainAnimators.Count < 1)
        {
            trainAnimators = new List<Animator>();
            Animator[] temp = InstanceManager.Instance.playerParent.GetComponentsInChildren<Animator>();
            for (int i = 0; i < temp.Length; i++)
            {
                if (temp[i].CompareTag("TrainAnimator"))
                {
                    trainAnimators.Add(temp[i]);
                }
            }
        }
    }

    public void FindObst()
    {
        if (trainDoors == null || trainDoors.Count < 1)
        {
            trainDoors = new List<NavMeshObstacle>();
            NavMeshObstacle[] temp = InstanceManager.Instance.playerParent.GetComponentsInChildren<NavMeshObstacle>();
            for (int i = 0; i < temp.Length; i++)
            {
                if (temp[i].CompareTag("DoorObstacle") || temp[i].CompareTag("DeleteObstacle"))
                {
                    trainDoors.Add(temp[i]);
                }
            }
        }
    }

    /// <summary>
    /// OpenCloseDoor passes !isDoorOpen, so these obstacles are disabled while the doors are open.
    /// </summary>
    public void SwitchObst(bool on)
    {
        for (int i = 0; i < trainDoors.Count; i++)
        {
            trainDoors[i].enabled = on;
        }
    }

    public void ValueChangeCheckBrake(float value)
    {
        currentSliderValueBrake = value;//Сначало передаем ползунок Бреймса 
        // Example: with sndTriggerDelta 0.2, a slider move from 0.1 to 0.4 rises by 0.3 and plays
        // the sound, but only if speedValue is above 0.2.
        if (currentSliderValueBrake - prevSliderValueBrake > sndTriggerDelta && speedValue > sndTriggerDelta)//Дельта: 1 единицу времени
        {
            SndGameManager.Instance.sndSpeedFall.Play(); //Ползунок Брейкманса настолько упал, что он должен опуститься, дабы опозначить, что скорость дейсвительно замедляется.
        }
        foreach (Slider sld in CanvasManager.Instance.breakSlider)
        {
            // Keeps duplicate brake sliders in sync. Unity's Slider does not raise onValueChanged
            // for an unchanged value, so this write does not loop back.
            sld.value = currentSliderValueBrake;//Значение ползунка: равны значению ползунка.
        }
        // For example, slider 0.5 × brakepower 0.4 gives a brakeValue of 0.2.
        brakeValue = currentSliderValueBrake * TrainStastController.Instance.stats.brakepower;//Значение торможения: равно записанном в ScripableObjetFile, в котором все параметры поезда.
        prevSliderValueBrake = value;

    }
    public void ValueChangeCheckAccel(float value)
    {
        currentSliderValueAccel = value;//То же самое бityrf и для Ускорения, с тем лишь исключением, что значение скорости ставится сразу вручную без расчетов.
        if (currentSliderValueAccel - prevSliderValueAccel > sndTriggerDelta)
        {
            SndGameManager.Instance.sndSpeedUp.Play();
        }
        foreach (Slider sld in CanvasManager.Instance.accelerationSlider)
        {
            sld.value = currentSliderValueAccel;
        }
        // For example, slider 0.55 × speedMax 20 gives a speedValue of 11.
        speedValue = currentSliderValueAccel * TrainStastController.Instance.stats.speedMax;
        prevSliderValueAccel = value;
    }

    /// <summary>
    /// Brake sliders get maxValue minus value. With maxValue 1, value 0.55 leaves brake at 0.45,
    /// and value 0 gives full brake.
    /// </summary>
    public void StopObject(float value)
    {
        foreach (Slider sld in CanvasManager.Instance.accelerationSlider)
        {
            sld.value = value;
        }
        foreach (Slider sld in CanvasManager.Instance.breakSlider)
        {
            sld.value = sld.maxValue - value;
        }
        isNeedStay = true;
    }

    public void OpenCloseDoor()
    {
        // Ensures trainDoors is filled before SwitchObst iterates it.
        FindObst();
        SndGameManager.Instance.sndDoor.Play();
        isDoorOpen = !isDoorOpen;
        SwitchObst(!isDoorOpen);
        // Status 2 for opening on a left station or when no station is active, 4 for opening on a
        // right one. Closing uses 1 and 3 in the same way.
        if (isDoorOpen)
        {
            if (GameManager.Instance.GetEvent("GudokOK").isActive)
            {
                GameManager.Instance.GetEvent("GudokOK").AddBool(false, "DoorOpen");
            }
            InfoGroup.Instance.SpawnInfo(GameManager.Instance.GetInfo("DoorOpen"), "DoorOpen");
            foreach (Animator anim in trainAnimators)
            {
                if (StationManager.Instance.GetActiveStation() != null)
                {
                    if (StationManager.Instance.GetActiveStation().isLeft)
                    {
                        anim.SetInteger("Status", 2);
                    }
                    else
                    {
                        anim.SetInteger("Status", 4);
                    }
                }
                else
                {
                    anim.SetInteger("Status", 2);
                }
            }

            // Opening at a station spawns the station's outgoing people, and in mission mode
            // generates missions and shows their screens.
            if (isStayOnStation)
            {
                StationManager.Instance.GetActiveStation().GenOutPeople();
                if (MissionController.Instance.isUseMission)
                {
                    MissionController.Instance.GenerateMissions();
                    CanvasManager.Instance.SetScreenByName("MisssionGroup", true, true);
                    CanvasManager.Instance.SetScreenByName("TopPanel", true,false);
                }
            }
        }
        else
        {
            InfoGroup.Instance.SpawnInfo(GameManager.Instance.GetInfo("DoorClose"), "DoorClose");
            foreach (Animator anim in trainAnimators)
            {
                if (StationManager.Instance.GetActiveStation() != null)
                {
                    if (StationManager.Instance.GetActiveStation().isLeft)
                    {
                        anim.SetInteger("Status", 1);
                    }
                    else
                    {
                        anim.SetInteger("Status", 3);
                    }
                }
                else
                {
                    anim.SetInteger("Status", 1);
                }
            }
        }
        CanvasManager.Instance.UpdateDoorStatus();
    }

    public void SwitchHalo()
    {
        if(halo.activeSelf)
        {
            halo.SetActive(false);
            CanvasManager.Instance.UpdateLightStatus(false);
        }
        else
        {
            halo.SetActive(true);
            CanvasManager.Instance.UpdateLightStatus(true);
        }
    }

    public void GudokPlay()
    {
        if(!SndGameManager.Instance.sndGudok.isPlaying) SndGameManager.Instance.sndGudok.Play();
        // The sound plays whenever it is not already playing, but GudokOK only gets true when the
        // train stands at a station with closed doors while StationOk is active.
        if(isStayOnStation && !isDoorOpen && GameManager.Instance.GetEvent("StationOk").isActive)
        {
            GameManager.Instance.GetEvent("GudokOK").AddBool(true, "GudokPlay");
        }
    }

    public void DurabilityBrakeCheck()
    {
        // Grade 0 clears both damage events. Grade 1 shows small damage effects. Grade 2 shows
        // heavy effects and starts StopPlay, which replays the game after 5 s.
        switch (durabilityManager.GetCellBrake(TrainStastController.Instance.status.speed, brakeValue))
        {
            case 0:
                GameManager.Instance.GetEvent("DurabilityDamage").Clear();
                GameManager.Instance.GetEvent("DurabilityOverDamage").Clear();
                break;
            case 1:
                OnFx(false);
                GameManager.Instance.GetEvent("DurabilityDamage").AddBool(true, GetType().Name);
                break;
            case 2:
                StartCoroutine(StopPlay());
                OnFx(true);
                GameManager.Instance.GetEvent("DurabilityOverDamage").AddBool(true, GetType().Name);
                break;
        }
    }

    public void DurabilityAngleCheck()
    {
        
        int cellValue = durabilityManager.GetCellAngle(TrainStastController.Instance.status.speed, TrainStastController.Instance.status.angle);
        if(cellValue != 0)
        {
            Debug.LogError("ОПАСНЫЙ ПОВОРОТ" + cellValue);
        }
        switch (cellValue)
        {
            case 0:
                // Angle damage events are cleared only once the angle drops below 3.
                if(TrainStastController.Instance.status.angle < 3)
                {
                    GameManager.Instance.GetEvent("DurabilityAngleDamage").Clear();
                    GameManager.Instance.GetEvent("DurabilityAngleOverDamage").Clear();
                }
                if(durabilityManager.CheckSaveDrive(TrainStastController.Instance.status.speed, TrainStastController.Instance.status.angle))
                {
                    GameManager.Instance.GetEvent("DurabilitySaveDrive").AddBool(false, GetType().Name);
                }
                else
                {
                    // When the drive is not graded safe and the angle is below the table's first
                    // angle, an active DurabilitySaveDrive event is cleared, given true, then
                    // cleared again.
                    if(TrainStastController.Instance.status.angle < durabilityManager.angleMatrix[0].angle)
                    {
                        if (GameManager.Instance.GetEvent("DurabilitySaveDrive").isActive)
                        {
                            GameManager.Instance.GetEvent("DurabilitySaveDrive").Clear();
                            GameManager.Instance.GetEvent("DurabilitySaveDrive").AddBool(true, GetType().Name);
                            GameManager.Instance.GetEvent("DurabilitySaveDrive").Clear();
                        }
                    }
                }

                break;
            case 1:
                OnFx(false);
                if (GameManager.Instance.GetEvent("DurabilitySaveDrive").isActive)
                {
                    GameManager.Instance.GetEvent("DurabilitySaveDrive").Clear();
                }
                GameManager.Instance.GetEvent("DurabilityAngleDamage").AddBool(true, GetType().Name);
                break;
            case 2:
                OnFx(true);
                StartCoroutine(StopPlay());
                if (GameManager.Instance.GetEvent("DurabilitySaveDrive").isActive)
                {
                    GameManager.Instance.GetEvent("DurabilitySaveDrive").Clear();
                }
                GameManager.Instance.GetEvent("DurabilityAngleOverDamage").AddBool(true, GetType().Name);
                break;
        }
    }

    public void DurabilityControl()
    {
        // Brake and angle checks run before the recovery and breakdown logic on every frame.
        DurabilityBrakeCheck();
        DurabilityAngleCheck();
        // Because of short-circuit evaluation, CheckRecovery counts down only while the train
        // stands, and recovery is attempted only below full durability.
        if (isStay && durabilityManager.CheckRecovery() && TrainStastController.Instance.status.durability < TrainStastController.Instance.stats.durability)
        {
            // Compares money with the absolute reward, but AddMoney receives the reward as is, so
            // its sign decides the change.
            if (GameManager.money > Mathf.Abs(GameManager.Instance.GetReward("MoneyForRecovery", RewardType.Money)))
            {
                GameManager.Instance.GetEvent("DurabilityRecovery").AddBool(true, GetType().Name);
                GameManager.Instance.AddMoney((int)GameManager.Instance.GetReward("MoneyForRecovery", RewardType.Money));
            }
            else
            {
                GameManager.Instance.GetEvent("DurabilityNoMoneyRecovery").AddBool(true, GetType().Name);
            }
            // Both events are cleared right after being raised, so each lasts for a single check.
            GameManager.Instance.GetEvent("DurabilityNoMoneyRecovery").Clear();
            GameManager.Instance.GetEvent("DurabilityRecovery").Clear();
        }

        // Broken is raised once when durability hits 0. While it is active, both targets are
        // forced to 0 every frame until durability reaches 10 or more.
        if (TrainStastController.Instance.status.durability == 0 && !GameManager.Instance.GetEvent("Broken").isActive)
        {
            GameManager.Instance.GetEvent("Broken").AddBool(true, GetType().Name);
        }

        if (GameManager.Instance.GetEvent("Broken").isActive)
        {
            brakeValue = 0;
            speedValue = 0;
            if(TrainStastController.Instance.status.durability >= 10)
            {
                GameManager.Instance.GetEvent("Broken").Clear();
            }
        }
    }

    public void OnFx(bool isHard)
    {
        // carriedgeGroup is filled lazily from playerParent's children on first use.
        if (carriedgeGroup == null || carriedgeGroup.Length < 1)
        {
            carriedgeGroup = InstanceManager.Instance.playerParent.GetComponentsInChildren<Carriedge>();
        }

        for (int i = 0; i < carriedgeGroup.Length; i++)
        {
            if (isHard)
            {
                // Runs once per car, so the camera change and sound check repeat for every car.
                CameraControl.Instance.ChangePlaceDir(1);
                if (!SndGameManager.Instance.sndFall.isPlaying)
                {
                    SndGameManager.Instance.sndFall.Play();
                }
                carriedgeGroup[i].particleBigDamage.SetActive(true);
            }
            else
            {
                carriedgeGroup[i].particleSmallDamage.SetActive(true);
            }
        }
    }

    public IEnumerator StopPlay()
    {
        // Replays the game 5 s after a destructive durability event.
        yield return new WaitForSeconds(5f);
        GameManager.Instance.Replay();
    }

    public void MakeBlack()
    {
        // Only subway scenes change lighting: ambient takes costilColor and the skybox is removed.
        if (isSubway)
        {
            RenderSettings.ambientSkyColor = costilColor;
            RenderSettings.skybox = null;
        }
    }

    public void MakeDay()
    {

        if (isSubway)
        {
            RenderSettings.ambientSkyColor = Color.white;
            RenderSettings.skybox = costilSkybox;
        }
    }
}
