using System.Collections.Generic;
using UnityEngine;

namespace OfficeWorld
{
    /// <summary>
    /// Scene singleton holding every customer figure of the office world.
    /// </summary>
    public class OfficeWorldCustomersController : MonoBehaviour
    {
        /// <summary>
        /// Indexed by the customer's avatar id, so entry i is the figure of avatar i.
        /// </summary>
        [SerializeField] private List<OfficeWorldCustomer> officeWorldCustomers = new List<OfficeWorldCustomer>();

        public static OfficeWorldCustomersController Instance { get; private set; }

        public List<OfficeWorldCustomer> OfficeWorldCustomers
        {
            get
            {
                return officeWorldCustomers;
            }
        }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Day end: every customer stops and turns off, wherever it is.
        /// </summary>
        public void StopAndDeactivateAllCustomers()
        {
            foreach (OfficeWorldCustomer customer in officeWorldCustomers)
            {
                customer.StopAndDeactivate();
            }
        }
    }
}
