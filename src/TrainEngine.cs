using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a train unit along its path of waypoints. The engines InstanceManager builds run at the
/// player's speed, BotManager's at botSpeed; trainStart also drives the speed and fires the track
/// triggers.
/// </summary>
public class TrainEngine : MonoBehaviour
{
    // Paths whose ends lie this close to the nearest end count as starting at the same spot.
    const float joinDistance = 3f;

    public Transform[] path;
    public PathParent pathCurrentParent;
    public int startIndex;
    public int currentIndex;

    public GameObject carriedge;
    public GameObject endtrain;

    public List<bool> playerChoises;

    // Speed of the computer trains in km/h.
    public float botSpeed = 40;

    /// <summary>
    /// With isNear set, the path is turned to start at the end nearest the train (this also turns
    /// pathCurrentParent's stored list). Otherwise it is taken as stored.
    /// </summary>
    public void SetPath(bool isNear)
    {
        if (isNear)
        {
            path = pathCurrentParent.GetPath(transform.position);
        }
        else
        {
            path = pathCurrentParent.path.ToArray();
        }
    }

    public void Init()
    {
        transform.position = path[currentIndex].position;
        LookAtPoint(NextIndex(currentIndex));
    }

    void Update()
    {
        // Nothing moves before InstanceManager or BotManager hands the engine its path.
        if (path.Length < 1)
        {
            return;
        }

        if (this == InstanceManager.Instance.trainStart)
        {
            Drive();
        }

        Move(GetSpeed() / 3.6f * Time.deltaTime);

        if (carriedge != null)
        {
            carriedge.transform.position = transform.position;
            carriedge.transform.rotation = Quaternion.LookRotation(transform.position - endtrain.transform.position);
        }
    }

    /// <summary>
    /// Moves step units along the path, passing as many points as the step covers.
    /// </summary>
    void Move(float step)
    {
        while (step > 0f)
        {
            int next = NextIndex(currentIndex);
            if (next < 0)
            {
                if (!NextPath())
                {
                    return;
                }
                continue;
            }

            Vector3 target = path[next].position;
            float d = Vector3.Distance(transform.position, target);
            if (d <= step)
            {
                transform.position = target;
                currentIndex = next;
                step -= d;
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, target, step);
                step = 0f;
            }
        }
        LookAtPoint(NextIndex(currentIndex));
    }

    /// <summary>
    /// The point after i, going round on a circle path; -1 at the end of any other path.
    /// </summary>
    int NextIndex(int i)
    {
        if (i + 1 < path.Length)
        {
            return i + 1;
        }
        if (pathCurrentParent.isCircle)
        {
            return 0;
        }
        return -1;
    }

    void LookAtPoint(int i)
    {
        if (i >= 0)
        {
            transform.LookAt(path[i]);
        }
    }

    /// <summary>
    /// At the end of the path: a bot is removed, any other train goes on along the path whose end
    /// lies nearest, leaving out ends that would turn it back while another leads on. Where several
    /// start at that spot, playerChoises picks the first (true or no choice) or the second (false)
    /// in scene order. Returns false when the train stays where it is.
    /// </summary>
    bool NextPath()
    {
        if (IsBot())
        {
            BotManager.Instance.DestoyBot();
            return false;
        }

        Vector3 pos = transform.position;
        Vector3 dir = path[path.Length - 1].position - path[path.Length - 2].position;

        // Every end of the other paths, with whether it leads on in the train's direction.
        List<PathParent> owners = new List<PathParent>();
        List<Vector3> ends = new List<Vector3>();
        List<bool> leadsOn = new List<bool>();
        foreach (var item in FindObjectsOfType<PathParent>())
        {
            if (item == pathCurrentParent)
            {
                continue;
            }
            int n = item.path.Count;
            owners.Add(item);
            ends.Add(item.path[0].position);
            leadsOn.Add(Vector3.Dot(item.path[1].position - item.path[0].position, dir) > 0f);
            owners.Add(item);
            ends.Add(item.path[n - 1].position);
            leadsOn.Add(Vector3.Dot(item.path[n - 2].position - item.path[n - 1].position, dir) > 0f);
        }
        bool anyLeadsOn = leadsOn.Contains(true);

        int nearest = -1;
        for (int i = 0; i < ends.Count; i++)
        {
            if ((leadsOn[i] || !anyLeadsOn) && (nearest < 0 || (ends[i] - pos).sqrMagnitude < (ends[nearest] - pos).sqrMagnitude))
            {
                nearest = i;
            }
        }

        List<PathParent> found = new List<PathParent>();
        for (int i = 0; i < ends.Count; i++)
        {
            if ((leadsOn[i] || !anyLeadsOn) && Vector3.Distance(ends[i], ends[nearest]) <= joinDistance && !found.Contains(owners[i]))
            {
                found.Add(owners[i]);
            }
        }

        int choise = 0;
        if (found.Count > 1 && playerChoises.Count > 0 && playerChoises[0] == false)
        {
            choise = 1;
        }

        pathCurrentParent = found[choise];
        path = pathCurrentParent.GetPath(pos);
        currentIndex = 0;
        return true;
    }

    /// <summary>
    /// trainStart only: speed follows the acceleration slider's target and falls with the brake,
    /// within 0 and speedMax; angle is the turn at the next point.
    /// </summary>
    void Drive()
    {
        TrainCurrentStatus status = TrainStastController.Instance.status;
        TrainStast stats = TrainStastController.Instance.stats;

        status.speed = Mathf.MoveTowards(status.speed, TrainContol.Instance.speedValue, stats.acceleration * Time.deltaTime);
        status.speed -= TrainContol.Instance.brakeValue * Time.deltaTime;
        status.speed = Mathf.Clamp(status.speed, 0f, stats.speedMax);

        status.angle = 0f;
        int next = NextIndex(currentIndex);
        if (next >= 0)
        {
            int after = NextIndex(next);
            if (after >= 0)
            {
                status.angle = Vector3.Angle(path[next].position - path[currentIndex].position, path[after].position - path[next].position);
            }
        }

        SndGameManager.Instance.ChangeEngineSound(status.speed / stats.speedMax);
    }

    /// <summary>
    /// Speed in km/h: the player's for InstanceManager's engines, botSpeed for BotManager's, and 0
    /// for an engine in neither (a removed bot).
    /// </summary>
    float GetSpeed()
    {
        InstanceManager im = InstanceManager.Instance;
        if (this == im.trainStart || im.trainsEngine.Contains(this) || im.btrains.Contains(this))
        {
            return TrainStastController.Instance.status.speed;
        }
        if (IsBot())
        {
            return botSpeed;
        }
        return 0f;
    }

    bool IsBot()
    {
        return BotManager.Instance.trainsEngine.Contains(this) || BotManager.Instance.btrains.Contains(this);
    }

    void OnTriggerEnter(Collider other)
    {
        if (this != InstanceManager.Instance.trainStart)
        {
            return;
        }

        Activator activator = other.GetComponent<Activator>();
        if (activator != null)
        {
            activator.Interract();
            if (activator.isStationSwitch)
            {
                InstanceManager.Instance.IntanceStopLine();
            }
        }

        SpeedLimit limit = other.GetComponent<SpeedLimit>();
        if (limit != null)
        {
            limit.Interact(path, currentIndex);
        }

        Semafor semafor = other.GetComponent<Semafor>();
        if (semafor != null)
        {
            semafor.Interact();
        }

        SemaforNear semaforNear = other.GetComponent<SemaforNear>();
        if (semaforNear != null)
        {
            semaforNear.Interact();
        }
    }
}
