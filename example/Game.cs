/*
 * Builds in code the inventory, player, dropped-item, network, LAN and dropdown objects, wires
 * their fields, and hands four root objects to Engine.Load, which wakes them. Run turns one typed
 * command into a click, a drag, a key press, a scroll, movement axes or dropdown choices. It then
 * steps the engine the requested number of frames and returns View. View reads the live scene back
 * as text: the status, each player's position, movement state and animator floats, and the owned
 * player's 27 slots with the highlighted one starred. It also shows whether the main grid is open,
 * what is held, each dropped item and the dropdown sample's text. Manager and the slot helpers
 * look up the owned player's inventory on every call, so they need a spawned player owned by this
 * process.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using TMPro;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Does the engine's part: builds in code what the scene and prefabs hold, turns typed commands
/// into input and frames, and prints what the screen shows.
/// </summary>
public class Game
{
    /// <summary>
    /// View reads these from each player's top Animator in this order and prints them through the
    /// 0.## format, which gives at most two decimals.
    /// </summary>
    private static readonly string[] AnimatorFloats = { "Horizontal", "Vertical", "Magnitude", "LastHorizontal", "LastVertical" };

    /// <summary>
    /// Stone stacks hold up to 8 and wood up to 4, and CreateItem names their sprites stone and
    /// wood for the view.
    /// </summary>
    public readonly Item stone = CreateItem("Stone", 8);
    public readonly Item wood = CreateItem("Wood", 4);
    /// <summary>
    /// Run clicks its host and client buttons, and View prints its status text first.
    /// </summary>
    public readonly NetworkLauncher launcher;
    private readonly TextMeshProUGUI dropdownText;
    private readonly TMP_Dropdown dropdown;
    private readonly TMP_Dropdown placeholderDropdown;
    private readonly Button dropdownButton;

    public Game()
    {
        // The same commands play the same way each time.
        Random.InitState(0);

        // Item template the manager copies from: its Image shows the sprite, and the child Count
        // text shows the quantity.
        var itemPrefab = new GameObject("Item");
        itemPrefab.AddComponent<CanvasGroup>();
        var inventoryItem = itemPrefab.AddComponent<InventoryItem>();
        inventoryItem.image = itemPrefab.AddComponent<Image>();
        inventoryItem.quantityShow = Child("Count", itemPrefab).AddComponent<Text>();

        var inventoryUI = new GameObject("Canvas");
        inventoryUI.AddComponent<Canvas>();
        GameObject inventory = Child("Inventory", inventoryUI);
        inventory.AddComponent<Image>();
        var manager = inventory.AddComponent<InventoryManager>();
        // The background command in Run clicks this same inventory object.
        inventory.AddComponent<InventoryBackground>().InventoryManager = inventory;
        GameObject toolbar = Child("Toolbar", inventory);
        GameObject main = Child("Main", inventory);
        // The main grid starts hidden, so View reports it closed. Its slots sit under an inactive
        // parent, so Awaken skips them until the grid is activated.
        main.SetActive(false);
        manager.toolbarParent = toolbar.transform;
        manager.mainParent = main.transform;
        // Slots 0 to 8 go under Toolbar and 9 to 26 under Main. View lists them in this order, and
        // click and drag use these indices.
        manager.InventorySlots = new InventorySlot[27];
        for (int i = 0; i < manager.InventorySlots.Length; i++)
        {
            GameObject slotObject = Child("Slot " + i, i < 9 ? toolbar : main);
            var slot = slotObject.AddComponent<InventorySlot>();
            slot.image = slotObject.AddComponent<Image>();
            // Highlighted finds the selected slot by comparing its image colour with this colour,
            // so the selected and notSelected colours must differ.
            slot.selected = new Color(1, 0.8f, 0);
            slot.notSelected = new Color(1, 1, 1);
            manager.InventorySlots[i] = slot;
        }
        manager.Prefab = itemPrefab;
        manager.newitem = stone;
        manager.newitem2 = wood;

        // The engine tests this trigger against the player's circle of radius 0.5, so the two
        // overlap while their centres are less than 0.25 + 0.5 = 0.75 apart.
        var droppedItem = new GameObject("Dropped item");
        droppedItem.AddComponent<NetworkObject>();
        droppedItem.AddComponent<SpriteRenderer>();
        var trigger = droppedItem.AddComponent<Collider2D>();
        trigger.radius = 0.25f;
        trigger.isTrigger = true;
        droppedItem.AddComponent<WorldDroppedItem>();

        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<NetworkObject>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>().radius = 0.5f;
        var controller = player.AddComponent<PlayerController>();
        // A fresh EntityCore with its default values serves as the base stats.
        controller.baseStats = ScriptableObject.CreateInstance<EntityCore>();
        controller.topPart = Child("Top", player).AddComponent<Animator>();
        controller.bottomPart = Child("Bottom", player).AddComponent<Animator>();
        // PlayerInventory is never added directly. It is present only if a component added above
        // requires it, because AddComponent adds RequireComponent types first.
        var playerInventory = player.GetComponent<PlayerInventory>();
        playerInventory.InventoryUI = inventoryUI;
        playerInventory.WorldDroppedItemPrefab = droppedItem;
        player.AddComponent<ClientNetworkTransform>();
        player.AddComponent<ClientNetworkAnimator>();

        var database = new GameObject("ItemDatabase");
        database.AddComponent<ItemDatabase>().allItems = new[] { stone, wood };
        var network = new GameObject("NetworkManager");
        // NetworkManager makes a copy of this prefab for each client it adds.
        network.AddComponent<NetworkManager>().NetworkConfig.PlayerPrefab = player;
        network.AddComponent<UnityTransport>();

        var lan = new GameObject("LAN Canvas");
        lan.AddComponent<Canvas>();
        launcher = lan.AddComponent<NetworkLauncher>();
        launcher.LANSettingCanvas = lan;
        launcher.ipInputField = Child("IP", lan).AddComponent<TMP_InputField>();
        launcher.hostButton = Child("Host", lan).AddComponent<Button>();
        launcher.clientButton = Child("Client", lan).AddComponent<Button>();
        launcher.statusText = Child("Status", lan).AddComponent<TextMeshProUGUI>();

        var dropdownCanvas = new GameObject("Dropdown Canvas");
        dropdownCanvas.AddComponent<Canvas>();
        var sample = dropdownCanvas.AddComponent<DropdownSample>();
        dropdownText = Child("Text", dropdownCanvas).AddComponent<TextMeshProUGUI>();
        dropdown = Child("Dropdown", dropdownCanvas).AddComponent<TMP_Dropdown>();
        placeholderDropdown = Child("Dropdown with placeholder", dropdownCanvas).AddComponent<TMP_Dropdown>();
        // -1 leaves the placeholder dropdown with no option chosen.
        placeholderDropdown.value = -1;
        // The sample's fields are private and serialized: they are set as the Inspector sets them.
        var fields = new (string, object)[] { ("text", dropdownText), ("dropdownWithoutPlaceholder", dropdown), ("dropdownWithPlaceholder", placeholderDropdown) };
        foreach ((string field, object value) in fields)
        {
            // GetField returns null for a missing name, and calling SetValue on null then throws,
            // so a renamed field stops the constructor.
            typeof(DropdownSample).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sample, value);
        }
        dropdownButton = Child("Button", dropdownCanvas).AddComponent<Button>();
        // The dropdown command clicks this button, which runs the sample's handler.
        dropdownButton.onClick.AddListener(sample.OnButtonClick);

        // Only these four objects become roots. The prefabs and the inventory canvas stay out of
        // the scene, so they get no Awake and no frames.
        Engine.Load(database, network, lan, dropdownCanvas);
    }

    // The inventory of the player that this process owns, once it has one.
    public InventoryManager Manager => UnityEngine.Object.FindObjectsOfType<PlayerInventory>().FirstOrDefault(player => player.IsOwner)?.InventoryManager;

    /// <summary>
    /// Gives -1 when no slot is selected, which matches no index in View. It throws if Manager is
    /// null before a player is owned.
    /// </summary>
    public int Highlighted => Array.FindIndex(Manager.InventorySlots, slot => slot.image.color.Equals(slot.selected));

    // Runs one command, then its frames, paced at 20 ms, and returns the view.
    public string Run(string line)
    {
        // Empty entries from repeated spaces are dropped. A blank line leaves no first word and
        // falls to the help text, and a missing argument throws, which Program reports.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every command except move and wait runs a single frame.
        int frames = 1;
        Vector2 axes = default;
        switch (words.FirstOrDefault())
        {
            case "host":
                EventSystem.Click(launcher.hostButton.gameObject, PointerEventData.InputButton.Left);
                break;
            case "client":
                launcher.ipInputField.text = words.Length > 1 ? words[1] : "";
                EventSystem.Click(launcher.clientButton.gameObject, PointerEventData.InputButton.Left);
                break;
            case "key":
                // A digit becomes its Alpha key, so "key 3" presses Alpha3. Any other word must
                // match a KeyCode name exactly, case included, so "key E" works and "key e"
                // throws.
                Input.Press(Enum.Parse<KeyCode>(char.IsDigit(words[1][0]) ? "Alpha" + words[1] : words[1]));
                break;
            case "move":
                // "move 1 0 10" holds right for 10 frames, which is about 200 ms at the 20 ms
                // pace.
                axes = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
                frames = int.Parse(words[3]);
                break;
            case "scroll":
                Input.mouseScrollDelta = new Vector2(0, float.Parse(words[1]));
                break;
            case "click":
                // Shift is pressed before the click is sent, and Input is cleared only at the end
                // of the frame, so the click handler sees shift held.
                if (words.Contains("shift"))
                {
                    Input.Press(KeyCode.LeftShift);
                }
                var button = words.Contains("right") ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left;
                EventSystem.Click(SlotTarget(words[1]), button);
                break;
            case "drag":
                // Both ends are resolved before the drag starts: each is the slot's item if it has
                // one, otherwise the slot itself.
                EventSystem.DragAndDrop(SlotTarget(words[1]), SlotTarget(words[2]));
                break;
            case "background":
                EventSystem.Click(Manager.gameObject, PointerEventData.InputButton.Left);
                break;
            case "dropdown":
                // The values are set before the click, so the sample's handler reads these
                // choices.
                dropdown.value = int.Parse(words[1]);
                placeholderDropdown.value = int.Parse(words[2]);
                EventSystem.Click(dropdownButton.gameObject, PointerEventData.InputButton.Left);
                break;
            case "wait":
                frames = int.Parse(words[1]);
                break;
            default:
                // Unknown or empty input runs no frame and returns this help instead of the view.
                return "Commands: host, client [ip], key K, move X Y N, scroll D, click N [right] [shift], drag A B, background, dropdown A B, wait N, quit";
        }
        for (int i = 0; i < frames; i++)
        {
            // Set again every frame because Engine.Step clears Input at its end. Key presses and
            // scroll therefore last only the first frame.
            Input.axes = axes;
            Engine.Step();
            // Keeps frames close to the fixed 0.02 s step, and gives network work that other
            // threads post time to queue before the next frame.
            Thread.Sleep(20);
        }
        return View();
    }

    private static InventoryItem ItemIn(InventorySlot slot)
    {
        // The slot's first child, if any, is taken as its item. A first child without an
        // InventoryItem gives null.
        return slot.transform.Cast<Transform>().FirstOrDefault()?.GetComponent<InventoryItem>();
    }

    // A slot's item where it has one, else the slot.
    private GameObject SlotTarget(string index)
    {
        // An index outside 0 to 26 throws, and Program reports that as a command that cannot be
        // done.
        InventorySlot slot = Manager.InventorySlots[int.Parse(index)];
        InventoryItem item = ItemIn(slot);
        return item != null ? item.gameObject : slot.gameObject;
    }

    public string Slot(int index)
    {
        return Shown(Manager.InventorySlots[index]);
    }

    // What a slot shows: its item's sprite and count, or - where it is empty.
    private static string Shown(InventorySlot slot)
    {
        InventoryItem item = ItemIn(slot);
        return item != null ? Shown(item) : "-";
    }

    private static string Shown(InventoryItem item)
    {
        // The count is shown only while its object is active, giving "stone 5", or just "stone"
        // when the count is hidden.
        return item.image.sprite.name + (item.quantityShow.gameObject.activeSelf ? " " + item.quantityShow.text : "");
    }

    public string View()
    {
        var view = new StringBuilder("Status: " + launcher.statusText.text + "\n");
        foreach (PlayerController player in UnityEngine.Object.FindObjectsOfType<PlayerController>())
        {
            // For example "Horizontal=0.5 Magnitude=1", with trailing zeros dropped.
            string floats = string.Join(" ", AnimatorFloats.Select(name => $"{name}={player.topPart.GetFloat(name):0.##}"));
            string movement = player.GetComponent<PlayerMovement>().enabled ? "on" : "off";
            // The cast to Vector2 drops z. "(yours)" marks the player that IsOwner finds owned by
            // this process.
            view.AppendLine($"Player {player.NetworkObject.OwnerClientId}{(player.IsOwner ? " (yours)" : "")} at {(Vector2)player.transform.position}, movement {movement}, {floats}");
        }
        InventoryManager manager = Manager;
        // Before hosting or joining there is no owned player, so the inventory lines are left out.
        if (manager != null)
        {
            int highlighted = Highlighted;
            // Each slot is printed as index:content, with * after the highlighted one, for example
            // "0:stone 5* 1:- 2:wood 4".
            var slots = manager.InventorySlots.Select((slot, i) => i + ":" + Shown(slot) + (i == highlighted ? "*" : ""));
            view.AppendLine("Slots: " + string.Join(" ", slots));
            view.AppendLine("Main: " + (manager.mainParent.gameObject.activeSelf ? "open" : "closed"));
            view.AppendLine("Held: " + (manager.heldItem ? Shown(manager.heldItem) : "nothing"));
        }
        foreach (WorldDroppedItem item in UnityEngine.Object.FindObjectsOfType<WorldDroppedItem>())
        {
            view.AppendLine($"World: {item.GetComponent<SpriteRenderer>().sprite.name} at {(Vector2)item.transform.position}");
        }
        // Line breaks in the dropdown text become spaces, so the view's last line stays one line.
        return view.Append("Dropdown: " + dropdownText.text.Replace("\n", " ")).ToString();
    }

    private static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        // Awaken and Collect follow this parenting, so a child built this way wakes and runs along
        // with its root.
        child.transform.SetParent(parent.transform);
        return child;
    }

    private static Item CreateItem(string name, int maxStack)
    {
        var item = ScriptableObject.CreateInstance<Item>();
        // The object name and itemName are both the display name. The lower-case code names the
        // icon ("stone") and the world sprite ("stone-world"), which View prints.
        item.name = item.itemName = name;
        item.itemCode = name.ToLower();
        item.maxStack = maxStack;
        item.icon = new Sprite { name = item.itemCode };
        item.worldIcon = new Sprite { name = item.itemCode + "-world" };
        return item;
    }
}
