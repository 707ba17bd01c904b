/*
 * Controls loading in the base LoadingView. If WebAPIController is already connected, Start
 * fetches a DB operator and sets CanLoad to true. Otherwise it sets CanLoad to false and waits for
 * ConnectionStatusChanged to report true, then fetches the operator and allows loading.
 */
using DataAccessLayer.WebAPI;
using UIElements.General.LoadingViews;
using UnityEngine;
using DataAccessLayer.Operators;

namespace UIElements.Ranking
{
    /// <summary>
    /// It provides the IUnityDBOperator, which allows to retrieve data from the Web API.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class WebAPILoadingView<T> : LoadingView<T> where T : Object
    {
        protected IUnityDBOperator DBOperator { get; private set; }

        private void Start()
        {
            if (WebAPIController.Instance.ConnectionStatus)
            {
                DBOperator = WebAPIController.Instance.GetDBOperator();
                CanLoad = true;
                return;
            }

            CanLoad = false;
            // Only a true status has an effect; a false status leaves DBOperator and CanLoad
            // unchanged.
            WebAPIController.Instance.ConnectionStatusChanged += (object _, bool status) => 
            {
                if(status)
                {
                    DBOperator = WebAPIController.Instance.GetDBOperator();
                    CanLoad = true;
                }
            };
        }
    }
}
