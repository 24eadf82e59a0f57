/*
 * Keeps the cash and score labels in step with Manager through the CashUpdate event, which is
 * subscribed while this label is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashScript : MonoBehaviour
{
    public Text score;
    private Text cash;

    private void OnEnable()
    {
        cash = GetComponent<Text>();
        Manager.CashUpdate += CashUpdate;
        CashUpdate();
    }

    private void CashUpdate()
    {
        // Values from 1,000,000 upward are shown in thousands. For example, cash 3,600,000 gives
        // 1,200,000 and is displayed as 1200K.
        if(Manager.cash / 3 < 1000000)
        {
            cash.text = (Manager.cash / 3).ToString();
        }
        else
        {
            cash.text = Mathf.Round(Manager.cash / 3000) + "K";
        }
        score.text = (Manager.fast / 4).ToString();
    }

    private void OnDisable()
    {
        Manager.CashUpdate -= CashUpdate;
    }
}
