/*
 * Reset clears the grid, adds one withdrawal-progress row built from the current lucky-draw
 * counters, then adds one correct-answer row per loaded entry, each measured against the current
 * total of correct answers. Start and SetVisible(true) both call Reset, so rows are replaced
 * rather than piling up across showings. The entries come from task.json, which
 * Tools.ObtainLoadPath copies out of the app package into persistent storage on first use.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using LitJson;
using UnityEngine.UIElements;
using UnityEngine.UI;

/// <summary>
/// Builds the task list: the next-withdrawal row, then one correct-answer row per task.json entry.
/// The list is rebuilt every time it is shown.
/// </summary>
public class TaskScrollViewCtrl : MonoBehaviour
{
    public GameObject mTaskContinueCorrectItemPrefab;
    public GameObject mTaskNextWithdrawItemPrefab;
    public ScrollView mScrollView;
    public GridLayoutGroup mGridGroup;
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    protected void Init()
    {
        Reset();
    }

    protected void Reset()
    {
        // Destroy is deferred to the end of the frame, so the old rows stay children briefly while
        // the new ones are appended after them.
        Tools.DeleteAllChildren(mGridGroup.transform);

        CreateTaskNextWithdrawItem(new TaskNextWithdrawData(SessionHelper.singleton.GameData.CurLuckyDrawSize, SessionHelper.singleton.GameData.CurLuckyDrawSizeLevel));
        List<TaskSourceData> taskDatas =  LoadTaskData();

        for (int i = 0; i < taskDatas.Count; i++)
        {
            CreateTaskContinueCorrectItem(taskDatas[i]);
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void CreateTaskContinueCorrectItem(TaskSourceData data)
    {
        data.reward = 100;

        GameObject go =  Tools.AddItemGameobject(this.mTaskContinueCorrectItemPrefab,mGridGroup.gameObject);

        go.GetComponent<TaskContinueCorrectItem>().SetTaskTipTxt(data.size);

        go.GetComponent<TaskContinueCorrectItem>().SetRedpacketSize(data.reward);

        // Every row compares the same total correct count with its own size, so a row with size 5
        // can be claimable while one with size 20 is still in progress.
        go.GetComponent<TaskContinueCorrectItem>().SetProcess(SessionHelper.singleton.GameData.CurCorrectSize,data.size);
        
    }

    public void CreateTaskNextWithdrawItem(TaskNextWithdrawData data)
    {
        GameObject go = Tools.AddItemGameobject(this.mTaskNextWithdrawItemPrefab, mGridGroup.gameObject);

        go.GetComponent<TaskNextWithDrawItem>().SetProcess(data.CurSize,data.TotalSize);


    }

    /// <summary>
    /// Reads task.json straight from StreamingAssets under Application.dataPath, with no copy into
    /// persistent storage.
    /// </summary>
    public List<TaskSourceData> LoadTaskData_bak()
    {
        List<TaskSourceData> taskDatas = new List<TaskSourceData>();

        string path = Application.dataPath + "/StreamingAssets/task.json";
        string jsonStr = File.ReadAllText(path);

        JsonData taskDataJsonList = JsonMapper.ToObject(jsonStr);

        // Expects a top-level JSON array of objects with "size" and "reward" keys; parsing through
        // ToString accepts plain numbers or numeric strings, and an empty array leaves only the
        // withdrawal row.
        foreach (JsonData taskDataJson in taskDataJsonList)
        {
            TaskSourceData taskData = new TaskSourceData();
            taskData.size = int.Parse(taskDataJson["size"].ToString());
            taskData.reward = float.Parse(taskDataJson["reward"].ToString());
            taskDatas.Add(taskData);
        }
        return taskDatas;
    }

    public List<TaskSourceData> LoadTaskData()
    {
        List<TaskSourceData> taskDatas = new List<TaskSourceData>();

        
        string path = Tools.ObtainLoadPath("task.json");
        string jsonStr = File.ReadAllText(path);

        JsonData taskDataJsonList = JsonMapper.ToObject(jsonStr);

        foreach (JsonData taskDataJson in taskDataJsonList)
        {
            TaskSourceData taskData = new TaskSourceData();
            taskData.size = int.Parse(taskDataJson["size"].ToString());
            taskData.reward = float.Parse(taskDataJson["reward"].ToString());
            taskDatas.Add(taskData);
        }
        return taskDatas;
    }


    public void SetVisible(bool isVisible)
    {
        // The object is activated before Reset, so the new rows are built under an active parent;
        // hiding leaves the existing rows in place until the next showing.
        this.gameObject.SetActive(isVisible);

        if (isVisible)
        {
            Reset();
        }
    }
}
