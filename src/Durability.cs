/*
 * Builds and queries tables that grade train stress as 0 (normal), 1 (light damage) or 2
 * (destruction). GenerateStartTable fills brakeMatrix row by row: rows step speed from minSpeed by
 * speedDelay, and columns step brake from minBrake by brakeDelay. GenerateAngleTable does the same
 * with matrixSizeAngle angle columns. A cell's grade comes from row index plus column index,
 * compared with the normal and crit thresholds raised by the selected train's Durability level.
 * GetCellBrake, GetCellAngle and CheckSaveDrive read these tables, so the generators must have run
 * before any query.
 */
using UnityEngine;

[System.Serializable]
public class DurabilitySocket
{
    public float speed;
    public float brake;
    /// <summary>
    /// Grade 0, 1 or 2, read when this cell is the upper bracket of a lookup.
    /// </summary>
    public int value;
}

[System.Serializable]
public class DurabilitySocketAngle
{
    public float speed;
    public float angle;
    public int value;
}

//0 - нормально
//1 - небольшой поврежедния
//2 - разрушение

public class DurabilityManager : ScriptableObject
{
    /// <summary>
    /// Interval for CheckRecovery. The private countdown starts at 0, so the first call already
    /// returns true.
    /// </summary>
    public float recoveryCheckDelay;
    float recoveryTimer;


    public float speedDelay;
    public float brakeDelay;

    public int angleDelay;
    public int angleCheckDelay;

    public float minSpeed;
    public float minBrake;
    public float minAngle;

    public float normalSpeed;
    public float normalBrake;
    public float normalAngle;

    public float critSpeed;
    public float critBrake;
    public float critAngle;

    /// <summary>
    /// matrixSize is the row count of both tables and also the column count of brakeMatrix.
    /// </summary>
    public int matrixSize;
    public int matrixSizeAngle;

    public DurabilitySocket[] brakeMatrix;
    public DurabilitySocketAngle[] angleMatrix;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //Скорость | торможение 
    public void GenerateStartTable()
    {
        // Returns without touching the tables when the controller is missing or durability is off.
        if(GameManager.Instance == null || TrainContol.Instance == null || !TrainContol.Instance.isUseDurability)
        {
            return;
        }

        // The upgrade level raises every threshold. For example, lvlUp 2 turns normalSpeed 3 into
        // 5, so cells with row + column up to 4 stay at grade 0.
        int add = GameManager.Instance.saver.selectedTrain.GetParamById("Durability").lvlUp;
        brakeMatrix = new DurabilitySocket[matrixSize * matrixSize];

        

        float tempSpeed = minSpeed;
        int tempCount = 0;
        

        for (int i = 0; i < brakeMatrix.Length; i+=matrixSize)
        {
            float tempBrake = minBrake;

            for (int j = 0; j < matrixSize; j++)
            {
                brakeMatrix[i+j] = new DurabilitySocket();
                brakeMatrix[i + j].speed = tempSpeed;
                brakeMatrix[i + j].brake = tempBrake;
                tempBrake += brakeDelay;
                // Graded by row + column, where the smaller of each threshold pair decides.
                // Example with normalSpeed 3, normalBrake 4, critSpeed 5, critBrake 6 and add 0:
                // cell (1,1) sums to 2 and gets grade 0, cell (2,2) sums to 4 and gets grade 1,
                // cell (3,3) sums to 6 and gets grade 2.
                if (tempCount + j < normalSpeed+ add && tempCount + j < normalBrake + add)
                {
                    brakeMatrix[i + j].value = 0;
                }
                else if(tempCount + j < critSpeed + add && tempCount + j < critBrake + add)
                {
                    brakeMatrix[i + j].value = 1;
                }
                else
                {
                    brakeMatrix[i + j].value = 2;
                }
            }

            tempSpeed += speedDelay;
            tempCount++;
        }
    }

    public void GenerateAngleTable()
    {
        if (GameManager.Instance == null || TrainContol.Instance == null || !TrainContol.Instance.isUseDurability)
        {
            return;
        }

        int add = GameManager.Instance.saver.selectedTrain.GetParamById("Durability").lvlUp;
        angleMatrix = new DurabilitySocketAngle[matrixSize * matrixSizeAngle];



        float tempSpeed = minSpeed;
        int tempCount = 0;


        for (int i = 0; i < angleMatrix.Length; i += matrixSizeAngle)
        {
            // Angle restarts per row, so column j holds the same angle in every row.
            float tempAngle = minAngle;

            for (int j = 0; j < matrixSizeAngle; j++)
            {
                angleMatrix[i + j] = new DurabilitySocketAngle();
                angleMatrix[i + j].speed = tempSpeed;
                angleMatrix[i + j].angle = tempAngle;
                // The last four columns step by angleDelay + 1 instead of angleDelay.
                if (j >= matrixSizeAngle - 4)
                {
                    tempAngle += 1;
                }
                tempAngle += angleDelay;

                if (tempCount + j < normalAngle + add)
                {
                    angleMatrix[i + j].value = 0;
                }
                else if (tempCount + j < critAngle + add)
                {
                    angleMatrix[i + j].value = 1;
                }
                else
                {
                    angleMatrix[i + j].value = 2;
                }
            }

            tempSpeed += speedDelay;
            tempCount++;
        }
    }

    /// <summary>
    /// Finds the row whose speed is strictly between its own speed and the next row's speed, then
    /// the column j where brake lies in (brake[j], brake[j+1]], and returns the grade of the upper
    /// cell j+1. Speeds below the first row, equal to a row speed, or at or beyond the last row's
    /// speed fall through and return 0.
    /// </summary>
    public int GetCellBrake(float speed, float brake)
    {
        for (int i = 0; i < brakeMatrix.Length - matrixSize; i+=matrixSize)
        {
            // This check sits inside the loop; with a single row the loop never runs and the
            // method returns 0.
            if(speed < brakeMatrix[0].speed)
            {
                return 0;
            }
            if (speed > brakeMatrix[i].speed && speed < brakeMatrix[i + matrixSize].speed)
            {
                for (int j = i; j < i + matrixSize; j++)
                {
                    if(brake > brakeMatrix[j].brake && brake <= brakeMatrix[j+1].brake)
                    {
                        return brakeMatrix[j+1].value;
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Same bracket search as GetCellBrake, over the angle table.
    /// </summary>
    public int GetCellAngle(float speed, float angle)
    {
        for (int i = 0; i < angleMatrix.Length - matrixSizeAngle; i += matrixSizeAngle)
        {
            if (speed < angleMatrix[0].speed)
            {
                return 0;
            }
            if (speed > angleMatrix[i].speed && speed < angleMatrix[i + matrixSizeAngle].speed)
            {
                for (int j = i; j < i + matrixSizeAngle; j++)
                {
                    if (angle > angleMatrix[j].angle && angle <= angleMatrix[j + 1].angle)
                    {
                        return angleMatrix[j + 1].value;
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// In the bracketing row it walks the columns while the angle exceeds each column's angle. It
    /// returns false at the first column the angle does not exceed. Because columns repeat per row,
    /// the test on the next row first holds at column matrixSizeAngle - 3, and the result is
    /// whether that next-row cell has grade 0.
    /// </summary>
    public bool CheckSaveDrive(float speed, float angle)
    {
        for (int i = 0; i < angleMatrix.Length - matrixSizeAngle; i += matrixSizeAngle)
        {
            if (speed < angleMatrix[0].speed)
            {
                return false;
            }
            if (speed > angleMatrix[i].speed && speed < angleMatrix[i + matrixSizeAngle].speed)
            {
                for (int j = 0; j < matrixSizeAngle; j++)
                {
                    if (angle > angleMatrix[i+ j].angle)
                    {
                        if (angleMatrix[i + matrixSizeAngle + j].angle >= angleMatrix[angleMatrix.Length - 3].angle)
                        {
                            if(angleMatrix[i + matrixSizeAngle + j].value < 1)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Counts down by frame time, so it returns true about once per recoveryCheckDelay seconds when
    /// called every frame.
    /// </summary>
    public bool CheckRecovery()
    {
        recoveryTimer -= Time.deltaTime;
        if(recoveryTimer < 0)
        {
            recoveryTimer = recoveryCheckDelay;
            return true;
        }
        return false;
    }
}
