/*
 * Fetches remote configuration over HTTP and caches it in PlayerPrefs for GetIntProperty and
 * GetStringProperty. Initialize starts a coroutine that runs the blocking request on a worker
 * thread, yields each frame until the thread ends, then parses the text on the main thread. Values
 * from earlier runs stay in PlayerPrefs, so the getters return cached or default values until a
 * fetch completes.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using UnityEngine;

public class BxServerStandalone : MonoBehaviour
{
    [SerializeField]
    private string _url =
        "http://203.0.113.10/web_services/RequestInfo.aspx?package=com.quanetor.mototrafficrace2";

    /// <summary>
    /// Static, so shared by all instances. The coroutine sets it and the worker thread clears it
    /// when the request ends, whether it succeeded or not, so a second fetch cannot start while one
    /// runs.
    /// </summary>
    private static bool m_isFetching;

    private static bool m_requestFinished;

    private static string playerPrefFormat = "rmcfg_{0}_{1}";
    private static string intProp = "setprop";
    private static string stringProp = "setstringprop";
    private static string shouldConsentKey = "should_consent_gdpr";

    private static IEnumerator HttpWebRequestRoutine(string url)
    {
        if (m_isFetching == false)
        {
            string response = string.Empty;
            
            m_isFetching = true;
            // The lambda writes the captured local, and the coroutine reads it only after the
            // thread has ended.
            Thread thread = new Thread(() => 
            {
                HttpWebRequest(url,out response);
            });

            thread.Start();

            while (thread.IsAlive)
            {

                yield return null;
                }

            // Parsing runs here on the main thread, not in the worker, because it writes
            // PlayerPrefs.
            ParseHTTPResult(response);
        }
    }

    private static void HttpWebRequest(string url, out string response)
    {
        // This callback is global: it applies to every HTTPS request made through
        // ServicePointManager in the process.
        ServicePointManager.ServerCertificateValidationCallback = MyRemoteCertificateValidationCallback;

        HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
        // The timeout is 45000 ms, i.e. 45 seconds. A timeout throws and ends in the empty
        // response below.
        webRequest.Timeout = 45000;

        try
        {
            using (HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse())
            using (Stream fileStream = webResponse.GetResponseStream())
            using (StreamReader reader = new StreamReader(fileStream))
            {
                response = reader.ReadToEnd();
            }
        }
        catch (Exception)
        {
            // Any failure gives an empty string, which the parser turns into no stored values.
            response = string.Empty;
            }

        m_isFetching = false;
        }

    private static bool MyRemoteCertificateValidationCallback(System.Object sender,
        X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        // A certificate that is missing or names another host is refused; errors in the chain are
        // looked at one by one to determine the cause.
        bool isOk = (sslPolicyErrors & ~SslPolicyErrors.RemoteCertificateChainErrors) == SslPolicyErrors.None;
        if (sslPolicyErrors != SslPolicyErrors.None)
        {
            for (int i = 0; i < chain.ChainStatus.Length; i++)
            {
                // For each chain problem other than unknown revocation status, the chain is
                // rebuilt with online revocation checks over the whole chain and a one-minute
                // limit for fetching. If any rebuild fails, the certificate is refused.
                if (chain.ChainStatus[i].Status != X509ChainStatusFlags.RevocationStatusUnknown)
                {
                    chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                    chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                    chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
                    chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
                    bool chainIsValid = chain.Build((X509Certificate2)certificate);
                    if (!chainIsValid)
                    {
                        isOk = false;
                    }
                }
            }
        }

        return isOk;
    }

    private static void ParseHTTPResult(string result)
    {
        // Expects '#'-separated tokens: "should_consent_gdpr#value", or "setprop#key#value" and
        // "setstringprop#key#value". For example, "setprop#lives#3" stores "3" under
        // "rmcfg_setprop_lives".
        string[] lines = result.Split('#');

        string[] props = { stringProp, intProp };

        for (int i = 0; i < lines.Length; ++i)
        {
            if (lines[i] == shouldConsentKey)
            {
                // Advances the index so the value token is consumed here and not read again as a
                // keyword.
                ++i;

                PlayerPrefs.SetString("ShouldConsentGDPR", lines[i]);
            }
            else if (props.Contains(lines[i]))
            {
                string type = lines[i];
                ++i;

                string key = lines[i];
                ++i;

                string value = lines[i];
                PlayerPrefs.SetString(string.Format(playerPrefFormat, type, key), value);
            }
        }

        m_requestFinished = true;
    }

    public void Initialize()
    {
        Debug.Log("BxServerStandalone.Initialize()");
        StartCoroutine(HttpWebRequestRoutine(_url));
    }

    public int GetIntProperty(string key, int defaultValue)
    {
        int intVal;
        // Int values are stored as text. A missing key returns the default's text, and a value
        // that will not parse falls back to defaultValue, so "abc" returns defaultValue.
        string value = PlayerPrefs.GetString(string.Format(playerPrefFormat, intProp, key), defaultValue.ToString());
        if (!int.TryParse(value, out intVal))
        {
            intVal = defaultValue;
        }

        return intVal;
    }

    public string GetStringProperty(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(string.Format(playerPrefFormat, stringProp, key), defaultValue);
    }
}
