using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton for the button that ends the day. It follows the customers of the day, who
/// arrive, trade or leave without trading, and are evaluated: the button shows while none of them
/// is pending, so also on a day without customers, and hides while one is.
/// </summary>
public class GoToSleepButton : MonoBehaviour
{
    [SerializeField]
    private UIButton uiButton;

    private List<OfficeWorld.OfficeWorldCustomer> notYetChosenOrFinishedTrading = new List<OfficeWorld.OfficeWorldCustomer>();
    private List<OfficeWorld.OfficeWorldCustomer> notYetEvaluated = new List<OfficeWorld.OfficeWorldCustomer>();

    public static GoToSleepButton Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A customer has arrived with a mission.
    /// </summary>
    public void AddToNotYetChosenOrFinishedTrading(OfficeWorld.OfficeWorldCustomer customer)
    {
        notYetChosenOrFinishedTrading.Add(customer);
        UpdateButton();
    }

    /// <summary>
    /// The customer's trading session has ended; the customer still waits to be evaluated.
    /// </summary>
    public void FinishedTrading(OfficeWorld.OfficeWorldCustomer customer)
    {
        notYetChosenOrFinishedTrading.Remove(customer);
        notYetEvaluated.Add(customer);
        UpdateButton();
    }

    /// <summary>
    /// The customer's evaluation has ended.
    /// </summary>
    public void FinishedEvaluating(OfficeWorld.OfficeWorldCustomer customer)
    {
        notYetEvaluated.Remove(customer);
        UpdateButton();
    }

    /// <summary>
    /// The customer leaves at the end of the customer hours without having traded.
    /// </summary>
    public void DepartWithoutTrading(OfficeWorld.OfficeWorldCustomer customer)
    {
        notYetChosenOrFinishedTrading.Remove(customer);
        UpdateButton();
    }

    /// <summary>
    /// The button's OnClick: night speed and the night's tint until the market opens.
    /// </summary>
    public void GoToSleep()
    {
        LittleTradersGame.Instance.GoToSleep();
        NightTransitionController.Instance.StartTransition(false);
    }

    private void UpdateButton()
    {
        if (notYetChosenOrFinishedTrading.Count == 0 && notYetEvaluated.Count == 0)
        {
            uiButton.Show(true);
        }
        else
        {
            uiButton.Hide(true);
        }
    }
}
