/*
 * Runs one station passenger as a NavMeshAgent state machine. Each frame, CheckStatus may redirect
 * the passenger toward the train and then advances the current state; SwitchStatus picks a new
 * state by a weighted roll over statCollect when a walk ends or a stay times out. Boarding
 * passengers (isOut false) that touch a MoneyTrigger while the train is stopped report station
 * events, may add capacity and money, and are destroyed. Alighting ones are destroyed at an Exit
 * trigger. Both remove themselves from the lists of a parent Station.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

public class StationPeopleAI : MonoBehaviour {
    public NavMeshAgent agent;
    public Status status;
    public List<Transform> wpList;

    public bool isOut = false;
    public bool isconstOut = false;
    public List<StatusCollector> statCollect;
	public Animator anim;
    [Header("Walk")]
    public int pWalk;
    public float usualSpeed;
    [Header("Stay")]
    public float stayTimer;
    public int pStay;
    [Header("Stay")]
    public int pSit;
    public float sitTimer;
    private float checkcount = 0;
    private float timer;

    void Start () {
        agent = GetComponent<NavMeshAgent>();
		anim = GetComponentInChildren<Animator>();

        // Alighting passengers put all weight on the first entry and none on the second, so with
        // non-negative weights CheckProb returns 0.
        if (isOut == true) {
            statCollect[0].prob = 100;
            statCollect[1].prob = 0;
        }
        SwitchStatus();
	}
	
	void Update () {
        CheckStatus();
	}

    /// <summary>
    /// walk heads for a random waypoint from wpList, and walkInTrain for the nearest MoneyTrigger.
    /// sit and stay stop the agent, but only stay arms timer. Destinations are set only on the
    /// NavMesh, while speed and animation change regardless.
    /// </summary>
    public void ChangeState(Status newStatus) {
        status = newStatus;
        switch (status) {
            case Status.walk:
                if (agent.isOnNavMesh) {
                    agent.SetDestination(wpList[Random.Range(0, wpList.Count)].position);
                }
                agent.speed = usualSpeed;
				anim.SetFloat ("Speed", 1);
                break;
            case Status.walkInTrain:
                if (agent.isOnNavMesh) {
                    agent.SetDestination(FindCloseTarget().position);
                }
                agent.speed = usualSpeed;
			anim.SetFloat ("Speed", 1);
                
                break;
            case Status.sit:
                agent.speed = 0;
			anim.SetFloat ("Speed", 0);
                break;
            case Status.stay:
                timer = stayTimer;
                agent.speed = 0;
			anim.SetFloat ("Speed", 0);
                break;
            case Status.run:
                break;
            default:
                break;
        }
    }

    public void CheckStatus() {
        // Boarding passengers switch to walkInTrain once the doors open during a stop; the status
        // test keeps the destination from being reset every frame.
        if(TrainContol.Instance.isDoorOpen && TrainContol.Instance.isStayOnStation && status != Status.walkInTrain && isOut == false) {
            ChangeState(Status.walkInTrain);
        }
        // An unreachable path turns the passenger into an alighting walker and counts the frame.
        // After 10 such frames, isOut is never reset, and isconstOut passengers never revert.
        if(agent.pathStatus == NavMeshPathStatus.PathPartial || agent.pathStatus == NavMeshPathStatus.PathInvalid) {
            ChangeState(Status.walk);
            isOut = true;
            checkcount++;
        }
        else {
            if(checkcount < 10f && isconstOut == false) {
                isOut = false;
            }
        }
        switch (status) {
            case Status.walk:
                Walk();
                break;
            case Status.walkInTrain:
                // Doors closing sends the passenger back to random walking.
                if (TrainContol.Instance.isDoorOpen) {
                    Walk();
                }
                else {
                    ChangeState(Status.walk);
                }
                break;
            case Status.sit:
                break;
            case Status.stay:
                Stay();
                break;
            case Status.run:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Uses cumulative weights: with probs 30 and 70, a roll of 10 gives 0 and 50 gives 1. A roll
    /// equal to a running boundary, such as 0 or 30, matches no entry and falls through to 0.
    /// </summary>
    public int CheckProb() {
        int p1 = 0, p2 = 0;
        int rnd = Random.Range(0, 100);
        for (int i = 0; i < statCollect.Count; i++) {
            p1 = p2;
            p2 += statCollect[i].prob;
            if(rnd < p2 && rnd > p1) {
                return i;
            }
        }
        return 0;
    }

    public void SwitchStatus() {
        ChangeState(statCollect[CheckProb()].status);
    }

    

    public void Walk() {
        // Reaching within 1 unit triggers a new roll; remainingDistance is read only while on the
        // NavMesh.
        if(agent.isOnNavMesh && agent.remainingDistance < 1f) {
            SwitchStatus();
        }
    }

    public void Stay() {
        timer -= Time.deltaTime;
        if (timer < 0) {
            SwitchStatus();
        }
    }

    /// <summary>
    /// Compares squared distances; the first nearest wins ties, and null is returned when nothing
    /// is tagged MoneyTrigger.
    /// </summary>
    public Transform FindCloseTarget() {
        GameObject[] targets = GameObject.FindGameObjectsWithTag("MoneyTrigger");
        if (targets.Length < 1) {
            return null;
        }
        Transform result = targets[0].transform;
        float min = (transform.position - targets[0].transform.position).sqrMagnitude;
        for (int i = 1; i < targets.Length; i++) {
            if(min > (transform.position - targets[i].transform.position).sqrMagnitude) {
                result = targets[i].transform;
                min = (transform.position - targets[i].transform.position).sqrMagnitude;
            }
        }
        return result;
    }

    void OnTriggerEnter(Collider other) {
        if (isOut == false) {
            // Boarding counts only while the train is stopped at a station.
            if (other.CompareTag("MoneyTrigger") && TrainContol.Instance.isStayOnStation) {
                InstanceManager.Instance.DeactivateStopline();
                GameManager.Instance.GetEvent("StationOk").AddBool(true, GetType().Name);
                GameManager.Instance.GetEvent("StationNotOk").AddBool(false, GetType().Name);

                // The owning Station is found through the parent chain that Station.Inst sets up.
                var creatorPoint = GetComponentInParent<Station>();
                creatorPoint.spawnedPrefabs.Remove(this.gameObject);
                if(MissionController.Instance.isUseMission == false) {
                    if (TrainStastController.Instance.CheckCapacity()) {
                        // Without missions, boarding adds a rounded random amount between 20% of
                        // current and 80% of total capacity: capacity 50 and total 200 give 10 to
                        // 160. Money grows by that amount times the Passengers reward.
                        int rnd = Mathf.RoundToInt(Random.Range(0.2f * TrainStastController.Instance.status.capacity, 0.8f * TrainStastController.Instance.stats.totalCapacity));
                        TrainStastController.Instance.status.capacity += rnd;
                        GameManager.Instance.AddMoney(rnd * (int)GameManager.Instance.GetReward("Passengers", RewardType.Money));
                    }
                    // PassangersOk fires once the last tracked boarding passenger of this station
                    // has boarded.
                    if (creatorPoint.spawnedPrefabs.Count < 1) {
                        GameManager.Instance.GetEvent("PassangersOk").AddBool(true, GetType().Name);
                    }
                }
                
                Destroy(gameObject);
            }
        }
        else {
            // Alighting passengers ignore MoneyTrigger and disappear only at an Exit trigger.
            if(other.CompareTag("Exit")) {
                var creatorPoint = GetComponentInParent<Station>();
                creatorPoint.spawnedOutPrefabs.Remove(this.gameObject);
                Destroy(gameObject);
            }
        }
        
    }
}
