/*
 * Holds a train's fixed limits and its live state. Capacity and durability are clamped to the
 * limits held by TrainStastController's stats.
 */
using UnityEngine;

[System.Serializable]
public class TrainStast
{
    public float speedMax, acceleration, brakepower,
    totalCapacity, carriageCount, durability, mapCorrection;

}

[System.Serializable]
public class TrainCurrentStatus
{
    public float angle;

    public float speed;
    float Capacity;

    /// <summary>
    /// Clamps to 0..totalCapacity. For example, with a total of 50, setting 70 stores 50 and
    /// setting -5 stores 0.
    /// </summary>
    public float capacity
    {
        get
        {
            return Capacity;
        }
        set
        {
            Capacity = value;

            if (value < 0)
            {
                Capacity = 0;
            }

            // The limit is read from the controller on every set, so the controller instance must
            // exist whenever capacity is assigned.
            if (value > TrainStastController.Instance.stats.totalCapacity)
            {
                Capacity = TrainStastController.Instance.stats.totalCapacity;
            }
        }
    }

    float Durability;
    /// <summary>
    /// Clamped like capacity, between 0 and the stats durability limit.
    /// </summary>
    public float durability
    {
        get
        {
            return Durability;
        }
        set
        {
            Durability = value;

            if (value < 0)
            {
                Durability = 0;
            }

            if (value > TrainStastController.Instance.stats.durability)
            {
                Durability = TrainStastController.Instance.stats.durability;
            }
        }
    }


    public bool isDoor;
}
