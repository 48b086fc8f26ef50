/*
 * Fetches the list of compatible versions with a POST to the HOST api path through
 * RequestsController, and reports back through events. On a network or HTTP error it raises
 * OnError with ErrorStateData holding the compatible-version error text. Otherwise it parses the
 * body with JsonUtility into CompatibleVerionsResponse and raises OnSuccess with
 * CompatibleVersionsData built from the app array. The reply's text array is not passed on.
 */
using System;
using Data;
using Services.Interface;
using UnityEngine;

namespace Services.Implementation
{
    public class GetVersionsService :IGetVersions
    {
        public event EventHandler OnSuccess;
        public event EventHandler OnError; 
        
        public void GetCompatibleVersions()
        {
            // Results arrive only through this callback, so callers subscribe to OnSuccess and
            // OnError before calling, as CheckCompatibleVersionsCommand does.
            RequestsController.SendPostRequest(Commands.Definitions.HOST + "/api/version/getAll",
                                                      null, 
                                                      false,   
                                                     response =>
                                                      {
                                                          if (response.isNetworkError || response.isHttpError)
                                                          {
                                                              ErrorStateData errorStateData = new ErrorStateData(Utils.TextConstants.ERROR_GETTING_COMPATIBLE_VERSION);
                                                              OnError?.Invoke(this, errorStateData);
                                                              return;
                                                          }
                                                          
                                                          // JsonUtility fills fields by matching names, so the
                                                          // JSON keys of the reply must be app and text for
                                                          // the arrays to be read.
                                                          CompatibleVerionsResponse compatibleVersionsResponse = 
                                                              JsonUtility.FromJson<CompatibleVerionsResponse>(response.downloadHandler.text);

                                                          CompatibleVersionsData compatibleVersionsData =
                                                              new CompatibleVersionsData(compatibleVersionsResponse.app);
                                                          
                                                          OnSuccess?.Invoke(this, compatibleVersionsData);
                                                      });
        }
    }
}
