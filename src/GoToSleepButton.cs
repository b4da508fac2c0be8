using System;
using UnityEngine;

/// <summary>
/// Scene singleton for the button that ends the day. It follows the customers of the day, who
/// arrive, trade or leave without trading, and are evaluated.
/// </summary>
public class GoToSleepButton : MonoBehaviour
{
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
        throw new NotImplementedException();
    }

    /// <summary>
    /// The customer's trading session has ended.
    /// </summary>
    public void FinishedTrading(OfficeWorld.OfficeWorldCustomer customer)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The customer's evaluation has ended.
    /// </summary>
    public void FinishedEvaluating(OfficeWorld.OfficeWorldCustomer customer)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The customer leaves at the end of the customer hours without having traded.
    /// </summary>
    public void DepartWithoutTrading(OfficeWorld.OfficeWorldCustomer customer)
    {
        throw new NotImplementedException();
    }
}
