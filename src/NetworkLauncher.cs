/*
 * Drives a LAN connect screen for Netcode. Awake finds the NetworkManager's UnityTransport and
 * wires the two buttons; after that, either button sets the transport address and port and starts
 * a host or a client. Both buttons are disabled while a start is in progress and re-enabled when
 * it fails, and every outcome is shown through SetStatus.
 */
using System.Threading.Tasks;
using TMPro;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;
using UnityEngine.UI;

public class NetworkLauncher : MonoBehaviour
{
    [Header("UI Elements")]
    public GameObject LANSettingCanvas;
    public TMP_InputField ipInputField;
    public Button hostButton;
    public Button clientButton;
    public TMP_Text statusText;

    public ushort port = 7777;

    private UnityTransport transport;

    /// <summary>
    /// If the manager or transport is missing, the buttons are never wired, so pressing them does
    /// nothing.
    /// </summary>
    private void Awake()
    {
        if (NetworkManager.Singleton == null)
        {
            Debug.LogError("No NetworkManager found in the scene!");
            return;
        }

        transport = NetworkManager.Singleton.GetComponent<UnityTransport>();
        if (transport == null)
        {
            Debug.LogError("No UnityTransport found on NetworkManager!");
            return;
        }

        hostButton.onClick.AddListener(OnHostPressed);
        clientButton.onClick.AddListener(OnClientPressed);
    }

    private void OnHostPressed()
    {
        hostButton.interactable = false;
        clientButton.interactable = false;

        try
        {
            transport.ConnectionData.Address = "0.0.0.0";
            transport.ConnectionData.Port = port;

            // When the manager is already listening, nothing is started and the buttons stay
            // disabled.
            if (!NetworkManager.Singleton.IsListening)
            {
                // A false return is turned into an exception so the catch below reports it and
                // re-enables the buttons.
                if (!NetworkManager.Singleton.StartHost())
                    throw new System.Exception("could not listen on port " + port);
                SetStatus("Started as Host on port " + port);
            }
        }
        catch (System.Exception e)
        {
            SetStatus("Failed to start host: " + e.Message);
            Debug.LogError(e);
            hostButton.interactable = true;
            clientButton.interactable = true;
        }
    }

    /// <summary>
    /// async void lets the button callback wait across frames for the connection result without
    /// blocking the main thread.
    /// </summary>
    private async void OnClientPressed()
    {
        hostButton.interactable = false;
        clientButton.interactable = false;

        string ip = ipInputField.text.Trim();
        if (string.IsNullOrEmpty(ip))
        {
            SetStatus("Please enter host IP!");
            hostButton.interactable = true;
            clientButton.interactable = true;
            return;
        }

        transport.ConnectionData.Address = ip;
        transport.ConnectionData.Port = port;
        SetStatus("Trying to connect to Host: " + ip);

        // Set by the local handlers below and polled by the wait loop.
        bool connected = false;

        void OnConnected(ulong clientId) { connected = true; SetStatus("Connected! ClientID: " + clientId); }
        void OnDisconnected(ulong clientId) { connected = false; SetStatus("Cannot connect or disconnected."); }

        NetworkManager.Singleton.OnClientConnectedCallback += OnConnected;
        NetworkManager.Singleton.OnClientDisconnectCallback += OnDisconnected;

        // The handlers are attached before StartClient so that an immediate connect or disconnect
        // event still reaches them.
        NetworkManager.Singleton.StartClient();

        // Polls once per frame, summing frame times, for up to three seconds; at 60 fps that is
        // about 180 frames.
        float timeout = 3f;
        float timer = 0f;
        while (timer < timeout && !connected)
        {
            timer += Time.deltaTime;
            await Task.Yield();
        }

        if (!connected)
        {
            SetStatus("Failed to connect to host.");
            if (NetworkManager.Singleton.IsClient)
            {
                // Stops the half-started client before the buttons allow another attempt.
                NetworkManager.Singleton.Shutdown(false);
            }
            hostButton.interactable = true;
            clientButton.interactable = true;
        }

        // The handlers are removed on both outcomes, so later connect or disconnect events no
        // longer update the status.
        NetworkManager.Singleton.OnClientConnectedCallback -= OnConnected;
        NetworkManager.Singleton.OnClientDisconnectCallback -= OnDisconnected;
    }

    private void SetStatus(string message)
    {
        Debug.Log(message);
        if (statusText != null)
            statusText.text = message;
    }
}
