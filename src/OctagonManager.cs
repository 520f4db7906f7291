/*
 * Keeps the player's level progress, control and premium settings and records, loading the stored
 * ones from PlayerPrefs in Awake and writing each stored value back when its setter changes it,
 * while lastLevelTime, longestDistance and levelLength live only in memory. CreateNewLevel
 * destroys the previous level's parts, lets the OctagonGenerator fill the same list with new ones,
 * parents them under one container object and moves a single reused finish object to the generated
 * length, pivot and rotation. The current and last played indices are kept at most one past the
 * highest finished index; Awake, SetCurrentLevelIndex and CutLevelProgress each clamp to that
 * bound. The static Instance points at the live manager from Awake until OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class OctagonManager : MonoBehaviour
{
    /// <summary>
    /// When ticked, IsPremium reports true whatever the stored purchase flag says.
    /// </summary>
    public bool _AndroidTV;
    public OctagonGenerator octagonGenerator;
    public Material octagonMaterial;
    public Material obstacleMaterial;
    public GameObject finishPrefab;
    
    /// <summary>
    /// Parts of the level now built; CreateNewLevel destroys them and hands the emptied list to the
    /// generator to refill.
    /// </summary>
    private List<OctagonPart> parts;
    /// <summary>
    /// Created on the first CreateNewLevel and only moved and rotated for later levels.
    /// </summary>
    private GameObject finish;
    
    private int currentLevelIndex;
    private int lastPlayedLevelIndex;
    private bool isEndlessMode;
        
    /// <summary>
    /// -1 means no level is finished yet, which makes index 0 the highest playable level.
    /// </summary>
    private int highestFinishedLevelIndex;
    /// <summary>
    /// Holds 10 until the first generated level replaces it with the length the generator returns.
    /// </summary>
    private float levelLength;

    private float lastLevelTime;
    private float longestTime;
    private float longestDistance;

    /// <summary>
    /// Parent of every part and of the finish, so ShowOctagon and HideOctagon switch the whole
    /// level at once.
    /// </summary>
    private GameObject octagonContainer;
    
    private bool isSwipeControls;
    /// <summary>
    /// Starts true so the controls count as changed until SetControlsAsUnchanged has been called
    /// and stored.
    /// </summary>
    private bool isControlsChanged;

    private bool isPremium;
    
    private int controlsHelpShownCount;

    private static OctagonManager instance;    

    void Awake()
    {
        // perform initial configurations

        instance = this;
        
        // Defaults used when a key was never stored; longestTime is not set here and keeps the
        // field default of zero.
        lastLevelTime = 0f;
        levelLength = 10f;
        currentLevelIndex = 0;
        lastPlayedLevelIndex = 0;
        highestFinishedLevelIndex = -1;
        longestDistance = 0f;

        isEndlessMode = false;
        isSwipeControls = true;
        isControlsChanged = true;

        controlsHelpShownCount = 0;

        isPremium = false;

        if (PlayerPrefs.HasKey("controlsHelpShownCount"))
        {
            controlsHelpShownCount = PlayerPrefs.GetInt("controlsHelpShownCount");
        }

        if (PlayerPrefs.HasKey("currentLevelIndex"))
        {
            currentLevelIndex = PlayerPrefs.GetInt("currentLevelIndex");            
        }

        if (PlayerPrefs.HasKey("lastPlayedLevelIndex"))
        {
            lastPlayedLevelIndex = PlayerPrefs.GetInt("lastPlayedLevelIndex");
        }

        if (PlayerPrefs.HasKey("highestFinishedLevelIndex"))
        {
            highestFinishedLevelIndex = PlayerPrefs.GetInt("highestFinishedLevelIndex");
        }

        if (PlayerPrefs.HasKey("longestTime"))
        {
            longestTime = PlayerPrefs.GetFloat("longestTime");
        }

        if (PlayerPrefs.HasKey("isEndlessMode"))
        {
            isEndlessMode = PlayerPrefs.GetInt("isEndlessMode") != 0;
        }

        if (PlayerPrefs.HasKey("isSwipeControls"))
        {
            isSwipeControls = PlayerPrefs.GetInt("isSwipeControls") != 0;
        }

        if (PlayerPrefs.HasKey("isControlsChanged"))
        {
            isControlsChanged = PlayerPrefs.GetInt("isControlsChanged") != 0;
        }

        if (PlayerPrefs.HasKey("isPremium"))
        {
            isPremium = PlayerPrefs.GetInt("isPremium") != 0;
        }



        // Stored indices are clamped to the progress bound, e.g. highest finished 2 and stored
        // current 7 gives current 3.
        if (currentLevelIndex > highestFinishedLevelIndex + 1)
        {
            currentLevelIndex = highestFinishedLevelIndex + 1;
        }

        if (lastPlayedLevelIndex > highestFinishedLevelIndex + 1)
        {
            lastPlayedLevelIndex = highestFinishedLevelIndex + 1;
        }

        // Endless mode cannot stay on from a stored value unless premium is unlocked; the
        // Android TV build counts as premium.
        if (!IsPremium())
        {
            isEndlessMode = false;
        }

        // Both are created here rather than in Start, so CreateNewLevel can use them even when it
        // runs early.
        parts = new List<OctagonPart>();
        octagonContainer = new GameObject();
    }

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {	
	}

    void OnDestroy()
    {
        instance = null;

        // The referenced materials are assets outside this object, so the shader values written
        // during play are set back to zero when the manager goes away.
        octagonMaterial.SetFloat("_GradientLinePos", 0f);
        octagonMaterial.SetFloat("_CameraZPos", 0f);

        obstacleMaterial.SetFloat("_GradientLinePos", 0f);
        obstacleMaterial.SetFloat("_CameraZPos", 0f);
    }

    void OnApplicationPause(bool pauseStatus)
    {
    }

    public void PlayServicesSubmitScoreSucceeded(string param1, Dictionary<string, object> param2)
    {
        Debug.Log("PlayServicesSubmitScoreSucceeded");
    }

    public void PlayServicesSubmitScoreFailed(string param1, string param2)
    {
        Debug.Log("PlayServicesSubmitScoreFailed");
    }

    public void PlayServicesLoadCloudDataForKeySucceeded(int key, string data)
    {
        // The cloud string is read as a highest finished index; a higher cloud value is adopted
        // and stored locally without moving currentLevelIndex.
        int level = Convert.ToInt32(data);

        if (level > highestFinishedLevelIndex)
        {
            highestFinishedLevelIndex = level;
            PlayerPrefs.SetInt("highestFinishedLevelIndex", highestFinishedLevelIndex);
        } else if (level < highestFinishedLevelIndex)
        {
            UpdateFinishedLevelIndex(highestFinishedLevelIndex);
        }
    }

    #region Instance User methods
    public int GetCurrentLevelIndex()
    {
        return currentLevelIndex;
    }

    public void SetCurrentLevelIndex(int levelIndex)
    {
        // Clamps to the range 0 to highest finished plus one, e.g. highest 4 and request 9 gives
        // 5, request -3 gives 0; it stores and logs only on change.
        levelIndex = Math.Min(Math.Max(0, levelIndex), highestFinishedLevelIndex + 1);

        if (levelIndex != currentLevelIndex)
        {
            currentLevelIndex = levelIndex;
            PlayerPrefs.SetInt("currentLevelIndex", currentLevelIndex);

            Debug.Log("Setting Current Level Index to " + currentLevelIndex);
        }
    }

    /// <summary>
    /// Reapplies the clamp to the present value, for use after the highest finished index has
    /// moved.
    /// </summary>
    public void CheckCurrentLevelIndex()
    {
        SetCurrentLevelIndex(currentLevelIndex);
    }

    public bool IsEndlessMode()
    {
        return isEndlessMode;
    }

    /// <summary>
    /// Stores only on change; the premium rule is applied on load in Awake, not here.
    /// </summary>
    public void SetEndlessMode(bool enabled)
    {
        if (isEndlessMode != enabled)
        {
            isEndlessMode = enabled;
            PlayerPrefs.SetInt("isEndlessMode", isEndlessMode ? 1 : 0);
        }
    }

    /// <summary>
    /// Stores the scheme and marks the controls changed even when the same value is passed again.
    /// </summary>
    public void SetSwipeControls(bool enabled)
    {
        isSwipeControls = enabled;

        PlayerPrefs.SetInt("isSwipeControls", isSwipeControls ? 1 : 0);

        isControlsChanged = true;
        PlayerPrefs.SetInt("isControlsChanged", 1);
    }

    public bool IsSwipeControls()
    {
        return isSwipeControls;
    }

    public int GetControlsHelpShownCount()
    {
        return controlsHelpShownCount;
    }

    public void SetControlsHelpShownCount(int count)
    {
        controlsHelpShownCount = count;
        PlayerPrefs.SetInt("controlsHelpShownCount", controlsHelpShownCount);
    }

    public void SetControlsAsUnchanged()
    {
        isControlsChanged = false;
        PlayerPrefs.SetInt("isControlsChanged", 0);
    }

    public bool IsControlsChanged()
    {
        return isControlsChanged;
    }

    public bool IsPremium()
    {
        return isPremium || _AndroidTV;
    }

    public void SetPremium()
    {
        isPremium = true;
        PlayerPrefs.SetInt("isPremium", 1);
    }

    public float GetLevelLength()
    {
        return levelLength;
    }

    public float GetLongestTime()
    {
        return longestTime;
    }

    public float GetLongestDistance()
    {
        return longestDistance;
    }

    public int GetHighestFinishedLevelIndex()
    {
        return highestFinishedLevelIndex;
    }

    public int GetLastPlayedLevelIndex()
    {
        return lastPlayedLevelIndex;
    }

    public float GetLastLevelTime()
    {
        return lastLevelTime;
    }


    /// <summary>
    /// The last time is always kept in memory, while the record is raised and stored only when
    /// beaten.
    /// </summary>
    public void UpdateLevelTime(float time)
    {
        lastLevelTime = time;

        if (longestTime < time)
        {
            longestTime = time;
            PlayerPrefs.SetFloat("longestTime", longestTime);
        }
    }

    public void UpdateLevelDistance(float distance)
    {
        if (longestDistance < distance)
        {
            longestDistance = distance;
        }        
    }

    /// <summary>
    /// Every call clears longestDistance; only a new record raises and stores the highest index and
    /// moves the current level on, e.g. highest 3 and finished 5 gives highest 5 and current 6.
    /// </summary>
    public void UpdateFinishedLevelIndex(int levelIndex)
    {
        Debug.Log("Update level finished: " + levelIndex);
        longestDistance = 0f;

        if (highestFinishedLevelIndex < levelIndex)
        {
            highestFinishedLevelIndex = levelIndex;
            PlayerPrefs.SetInt("highestFinishedLevelIndex", highestFinishedLevelIndex);

            SetCurrentLevelIndex(levelIndex + 1);
        }
    }

    public void CreateNewLevel()
    {
        // Destroy removes the objects at the end of the frame, so the list is cleared now to drop
        // them before the generator adds new parts.
        foreach(OctagonPart part in parts)
        {
            Destroy(part.gameObject);
        }

        parts.Clear();
        
        int rotations = 0;
        Vector2 finalPivot = new Vector2(0, 0);
        // The generator fills parts and, through the refs, the pivot and 45-degree rotation count
        // of the level end; it returns the Z length used for the finish.
        levelLength = octagonGenerator.GenerateLevel(currentLevelIndex, isEndlessMode, parts, ref finalPivot, ref rotations);

        foreach (OctagonPart part in parts)
        {
            part.transform.parent = octagonContainer.transform;
        }

        if (finish == null)
        {
            finish = (GameObject)Instantiate(finishPrefab);

            // scale the finish to the octagon size
            float finishScaleX = Mathf.Tan(22.5f * Mathf.Deg2Rad) * octagonGenerator.octagonRadius * 2;
            // tan(22.5°) times twice the radius is the side length of a regular octagon whose
            // inner radius is octagonRadius, so the finish fits one side.
            finish.transform.localScale = new Vector3(finishScaleX, octagonGenerator.octagonRadius, finishScaleX);
            finish.transform.parent = octagonContainer.transform;
        }

        // rotations counts 45-degree steps, the same units as a part's side.
        finish.transform.eulerAngles = new Vector3(0f, 0f, 45 * rotations);
        finish.transform.position = new Vector3(finalPivot.x, finalPivot.y, levelLength);
    }

    public void RegenerateLevel()
    {
        // The level about to be built is stored as the last played one before it is generated.
        lastPlayedLevelIndex = currentLevelIndex;
        PlayerPrefs.SetInt("lastPlayedLevelIndex", lastPlayedLevelIndex);

        CreateNewLevel();
    }

    public void UpdateCameraZPos(float cameraZPos)
    {
        octagonMaterial.SetFloat("_CameraZPos", cameraZPos);
        obstacleMaterial.SetFloat("_CameraZPos", cameraZPos);
    }
    
    public void ShowOctagon()
    {
        octagonContainer.SetActive(true);
    }

    public void HideOctagon()
    {
        octagonContainer.SetActive(false);
    }

    /// <summary>
    /// Clears level progress and the longest time; controls, endless mode, premium and
    /// longestDistance are left as they are.
    /// </summary>
    public void ResetProgress()
    {
        currentLevelIndex = 0;
        lastPlayedLevelIndex = 0;
        highestFinishedLevelIndex = -1;
        longestTime = 0f;

        Debug.Log("Progress did reset");
        PlayerPrefs.SetInt("currentLevelIndex", currentLevelIndex);
        PlayerPrefs.SetInt("lastPlayedLevelIndex", lastPlayedLevelIndex);
        PlayerPrefs.SetInt("highestFinishedLevelIndex", highestFinishedLevelIndex);
        PlayerPrefs.SetFloat("longestTime", longestTime);
    }

    public void CutLevelProgress(int cutLevelsCount)
    {
        // Example: highest 5 and cut 10 gives -1, after which current and last played are clamped
        // to 0 and all three are stored.
        highestFinishedLevelIndex -= cutLevelsCount;
        if (highestFinishedLevelIndex < -1)
        {
            highestFinishedLevelIndex = -1;
        }

        if (currentLevelIndex > highestFinishedLevelIndex + 1)
        {
            currentLevelIndex = highestFinishedLevelIndex + 1;
        }

        if (lastPlayedLevelIndex > highestFinishedLevelIndex + 1)
        {
            lastPlayedLevelIndex = highestFinishedLevelIndex + 1;
        }

        
        PlayerPrefs.SetInt("currentLevelIndex", currentLevelIndex);
        PlayerPrefs.SetInt("lastPlayedLevelIndex", lastPlayedLevelIndex);
        PlayerPrefs.SetInt("highestFinishedLevelIndex", highestFinishedLevelIndex);
    }

    #endregion

    /// <summary>
    /// Null before any manager has run Awake and again after OnDestroy.
    /// </summary>
    public static OctagonManager Instance
    {
        get
        {
            return OctagonManager.instance;
        }
    }
}
