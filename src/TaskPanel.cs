using UnityEngine;
using UnityEngine.UI;

public class TaskPanel : MonoBehaviour
{
    public Text UserBalanceTxt;
    public TaskScrollViewCtrl TaskScrollViewCtrl;
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void Init()
    {
        Reset();
    }

    public void Reset()
    {
        // Balance text is a snapshot from the last Reset and does not update live.
        this.UserBalanceTxt.text = SessionHelper.singleton.User.UserBalance.ToString() + "金币";
    }


    /// <summary>
    /// Showing the panel refreshes the balance. The scroll view gets the same flag either way.
    /// </summary>
    public void SetVisible(bool isVisible)
    {
        this.gameObject.SetActive(isVisible);

        if(isVisible)
        {
            Reset();
        }
        TaskScrollViewCtrl.SetVisible(isVisible);
    }

    
}
