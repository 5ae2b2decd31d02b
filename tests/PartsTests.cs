/*
 * Checks the game's parts one at a time rather than through a whole match: text lookup, touch
 * input, scene decorations, helpers, the connection check, ads and purchasing. Static state that
 * these tests change, such as Input.touches, the default HTTP proxy, DordevelAds events, owned
 * purchases, Application.platform and DordevelSettings.Logging, is set back in finally blocks so
 * that later tests see the defaults. Console output is captured with Host.Log to check what the
 * parts print, and some tests load a scene only to have its objects present.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Dordevel;
using Dordevel.Purchasing;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static UnityEngine.Analytics.Analytics;

public class PartsTests
{
    [Fact]
    public void TextsAreTranslatedToRussianAndUnknownKeysStayRaw()
    {
        // Keys map to Russian text, and a key with no entry comes back unchanged. The table holds
        // 24 entries.
        Assert.Equal("ПРОДАТЬ", Localizator.s("SELL"));
        Assert.Equal("no such key", Localizator.s("no such key"));
        // Quotes are stripped, <br> breaks the line and the empty last line is skipped.
        Assert.Equal("Купить кристаллы?", Localizator.s("Buy crystals?"));
        Assert.Equal("Нажми на место под стрелкой\nи построй башню", Localizator.s("tutorial_1"));
        Assert.Equal(24, Localizator.translations.Length);

        // Scene texts go through the same lookup, so the menu shows the translated play label.
        Host.Load("Menu");
        Assert.True(Host.Shows("ИГРАТЬ"));
    }

    [Fact]
    public void CameraPansWithOneFingerInsideTheFieldAndZoomsWithTwo()
    {
        Host.Load("Level1");
        var cam = Host.Find<Camera>();
        try
        {
            // One finger moving 2 pixels left moves the camera right from x 6 by 2 times 19/20, or
            // 1.9 units. A 200 pixel drag stops at maxX, 12.
            Input.touches.Add(new Touch { deltaPosition = new Vector2(-2, 0) });
            Engine.Step();
            Assert.Equal(6 + 2 * 19 / 20f, cam.transform.position.x, 3);
            Input.touches[0] = new Touch { deltaPosition = new Vector2(-200, 0) };
            Engine.Step();
            Assert.Equal(12, cam.transform.position.x);

            // Two fingers now 100 pixels apart were 80 apart a frame earlier (110 and 190). The
            // orthographic size drops to 9, then to 4 on a second frame with the same touches.
            Input.touches[0] = new Touch { position = new Vector2(100, 0), deltaPosition = new Vector2(-10, 0) };
            Input.touches.Add(new Touch { position = new Vector2(200, 0), deltaPosition = new Vector2(10, 0) });
            Engine.Step();
            Assert.Equal(9, cam.orthographicSize);
            Engine.Step();
            Assert.Equal(4, cam.orthographicSize);
        }
        finally
        {
            // Input.touches is static, so it is emptied even when an assertion fails.
            Input.touches.Clear();
        }
    }

    [Fact]
    public void TouchButtonTintsWhilePressed()
    {
        Host.Load("Menu");
        var button = GameObject.Find("Play");
        var text = button.GetComponentsInChildren<Text>()[0];
        // Pressing tints the image to grey 9F9F9F at full alpha and the text to half alpha;
        // releasing sets both back to white.
        button.GetComponent<TouchButton>().OnPointerDown(null);
        Assert.Equal(new Color32(0x9F, 0x9F, 0x9F, 0xFF), (Color32)button.GetComponent<Image>().color);
        Assert.Equal(0x80, ((Color32)text.color).a);
        button.GetComponent<TouchButton>().OnPointerUp(null);
        Assert.Equal(Color.white, button.GetComponent<Image>().color);
        Assert.Equal(Color.white, text.color);
    }

    [Fact]
    public void WaterBobsHalfAUnitAroundItsStart()
    {
        Host.Load("Level1");
        var water = Host.Find<WaterController>().transform;
        // low starts above and high starts below every sampled height, so the first frame sets
        // both. Over 3 seconds y stays between -1.5 and -0.5, half a unit either side of -1, while
        // z stays at 6.
        float low = 0, high = -2;
        for (int i = 0; i < 30; i++)
        {
            Engine.Step(0.1f);
            low = Mathf.Min(low, water.position.y);
            high = Mathf.Max(high, water.position.y);
        }
        Assert.InRange(low, -1.5f, -1.49f);
        Assert.InRange(high, -0.51f, -0.5f);
        Assert.Equal(6, water.position.z);
    }

    [Fact]
    public void RouteGizmosDrawSpheresAndLinesAlongTheRoute()
    {
        Host.Load("Level1");
        // Gizmos.draws records each draw as text. The route gives 7 draws: the third is a line
        // from (0,0,2) to (4,0,2), and the sixth is a sphere at (12,0,2).
        Gizmos.draws.Clear();
        GameObject.Find("Route").SendMessage("OnDrawGizmos");
        Assert.Equal(7, Gizmos.draws.Count);
        Assert.Equal("line (0.0, 0.0, 2.0) (4.0, 0.0, 2.0)", Gizmos.draws[2]);
        Assert.StartsWith("sphere (12.0, 0.0, 2.0)", Gizmos.draws[5]);
    }

    [Fact]
    public void ResourceLoaderGivesEachIconItsOwnSprite()
    {
        // The names follow the Icon values 0 to 4, so each cast index must load the sprite of the
        // same name.
        var names = new[] { "crystal", "coin", "expa", "energy", "silver" };
        for (int i = 0; i < names.Length; i++)
            Assert.Same(Resources.Load<Sprite>("Icons/" + names[i]), ResourceLoader.Get((ResourceLoader.Icon)i));
    }

    [Fact]
    public void HelpersFindMoveMeasureAndFormat()
    {
        Host.Load("Menu");
        var root = new GameObject("root");
        var a = new GameObject("a", typeof(RectTransform));
        var b = new GameObject("b", typeof(RectTransform));
        a.transform.SetParent(root.transform);
        b.transform.SetParent(a.transform);
        b.SetActive(false);
        // getChildGameObject finds the grandchild b even though it is inactive, and
        // getParentGameObject with 1 climbs from b past a to root.
        Assert.Same(b, SFun.getChildGameObject(root, "b"));
        Assert.Same(root, SFun.getParentGameObject(b, 1));
        var c = new GameObject("c");
        c.transform.SetParent(root.transform);
        // Moving c by -1 takes it from sibling index 1 to 0.
        SFun.moveInHierarchy(-1, c);
        Assert.Equal(0, c.transform.GetSiblingIndex());

        ((RectTransform)a.transform).anchorMax = new Vector2(0.5f, 1);
        ((RectTransform)b.transform).anchorMax = new Vector2(0.5f, 0.5f);
        // These sizes imply a 1280 by 720 screen. a spans half the width, 640, and the full
        // height; b spans half of a both ways, 320 by 360.
        Assert.Equal(new Vector2(640, 720), SFun.getSizeGameObject(a));
        Assert.Equal(new Vector2(320, 360), SFun.getSizeGameObjectChild(a, b));

        var texture = new Texture2D(4, 2);
        var pixels = new Color[8];
        pixels[6] = Color.blue;
        texture.SetPixels(pixels);
        // The sprite cuts the 2 by 2 right half starting at x 2. Texture pixel 6, at row 1 column
        // 2, becomes pixel 2, at row 1 column 0, of the new texture. A sprite that covers the
        // whole texture returns the texture itself.
        var part = SFun.textureFromSprite(Sprite.Create(texture, new Rect(2, 0, 2, 2), new Vector2()));
        Assert.Equal(Color.blue, part.GetPixels()[2]);
        Assert.Same(texture, SFun.textureFromSprite(Sprite.Create(texture, new Rect(0, 0, 4, 2), new Vector2())));

        // ColorToHex drops alpha, and HexToColor reads the fourth byte as alpha. SetPrice and
        // FormatPrice shorten to K and M, with 2345678 giving 2.35M. PriceFormat groups digits by
        // three, with a leading plus and a trailing space.
        Assert.Equal("FF8000", SFun.ColorToHex(new Color32(255, 128, 0, 10)));
        Assert.Equal(new Color32(255, 128, 0, 128), (Color32)SFun.HexToColor("FF800080"));
        Assert.Equal("999", SFun.SetPrice(999));
        Assert.Equal("1.5K", SFun.SetPrice(1500));
        Assert.Equal("2.35M", SFun.SetPrice(2345678));
        Assert.Equal("1.5K", Utils.FormatPrice(1500));
        Assert.Equal("2.35M", Utils.FormatPrice(2345678));
        Assert.Equal("+1 234 567 ", SFun.PriceFormat(1234567));
        Assert.Equal("Hello", SFun.FirstLetterToUpper("hello"));
        Assert.Equal("A", SFun.FirstLetterToUpper("a"));
        // GetCurrentTime counts whole seconds from the same start that the test subtracts, and the
        // range allows one second for a tick between the reads.
        Assert.InRange(Utils.GetCurrentTime(), (long)(DateTime.Now - new DateTime(2000, 1, 1)).TotalSeconds - 1, (long)(DateTime.Now - new DateTime(2000, 1, 1)).TotalSeconds);

        // The children are checked only after a step. b then compares equal to null through
        // UnityEngine.Object's overloaded equality.
        SFun.DestroyChildren(root.transform);
        Engine.Step();
        Assert.Equal(0, root.transform.childCount);
        Assert.True(b == null);
    }

    [Fact]
    public void InternetCheckAnswersWhetherTheRequestWentThrough()
    {
        Host.Load("Menu");
        // Port 0 lets the system pick a free port, which the proxy address then names.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var proxy = HttpClient.DefaultProxy;
        // The request goes to a listener on this machine through the proxy setting.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        // After reading at least one byte of the request, the listener answers a single connection
        // with a 200 and the body ok, then closes it.
        Task.Run(() =>
        {
            using (var client = listener.AcceptTcpClient())
            {
                var stream = client.GetStream();
                stream.ReadAtLeast(new byte[4096], 1);
                var answer = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
                stream.Write(answer, 0, answer.Length);
            }
        });
        try
        {
            Assert.True(CheckInternet());
            // With the listener stopped, the proxy connection fails and the check reports false
            // rather than staying unanswered.
            listener.Stop();
            Assert.False(CheckInternet());
        }
        finally
        {
            HttpClient.DefaultProxy = proxy;
            listener.Stop();
        }
    }

    static bool? CheckInternet()
    {
        bool? result = null;
        // CubeController serves as the MonoBehaviour that runs the coroutine.
        var owner = new GameObject("check").AddComponent<CubeController>();
        owner.StartCoroutine(SFun.checkInternetConnection(connected => result = connected));
        // Polls for up to 500 frames 10 ms apart, about 5 seconds, stepping the engine so that the
        // coroutine advances. Null means no answer came.
        for (int i = 0; i < 500 && result == null; i++)
        {
            Thread.Sleep(10);
            Engine.Step();
        }
        return result;
    }

    [Fact]
    public void AdsBridgeHandlesMessagesButtonsAndPushes()
    {
        var ads = new GameObject("ads").AddComponent<DordevelAds>();
        int closed = 0, loaded = 0, pushed = 0;
        Action onClosed = () => closed++, onLoaded = () => loaded++, onPushed = () => pushed++;
        DordevelAds.AdClosed += onClosed;
        DordevelAds.ButtonLoaded += onLoaded;
        DordevelAds.PushReceived += onPushed;
        try
        {
            // ad_closed raises AdClosed, while other messages are logged as unhandled.
            ads.MessageHandler("ad_closed");
            Assert.Contains("Unhandled message : other", Host.Log(() => ads.MessageHandler("other")));
            Assert.Equal(1, closed);
            ads.PushReceiver("hi");
            Assert.Equal(1, pushed);

            var png = Convert.ToBase64String(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources/Icons/coin.png")));
            // The image arrives as base64 PNG bytes. The loaded texture is 1 pixel wide, and
            // ButtonLoaded fires once.
            ads.ButtonReceiver("{\"text\": \"See also\", \"image\": \"" + png + "\"}");
            Assert.Equal("See also", DordevelAds.SeeAlsoButton.Text);
            Assert.Equal(1, DordevelAds.SeeAlsoButton.Texture.width);
            Assert.Equal(1, loaded);

            DordevelAds.SeeAlsoButton = null;
            // Each broken payload logs its own error and leaves SeeAlsoButton null. loaded
            // reaching 2 shows that one of them still raised ButtonLoaded.
            Assert.Contains("Error decode json", Host.Log(() => ads.ButtonReceiver("{not json")));
            Assert.Contains("ButtonText Parse Error", Host.Log(() => ads.ButtonReceiver("{\"image\": \"\"}")));
            Assert.Contains("ButtonImage Parse Error", Host.Log(() => ads.ButtonReceiver("{\"text\": \"x\"}")));
            Assert.Null(DordevelAds.SeeAlsoButton);
            Assert.Contains("ButtonImage Load Error", Host.Log(() => ads.ButtonReceiver("{\"text\": \"x\", \"image\": \"AAAA\"}")));
            Assert.Equal(2, loaded);

            Engine.Step();
            // After a frame no ad is ready, and the static calls print their names.
            Assert.False(ads.isAdReady);
            var log = Host.Log(() => { DordevelAds.LoadButton(); DordevelAds.RunButtonAction(); DordevelAds.ShowAd(); });
            Assert.Contains("LoadButton", log);
            Assert.Contains("RunButtonAction", log);
            Assert.Contains("ShowAd", log);

            // Nothing in the game sets the dummy ad's switch; the test turns it on.
            typeof(DordevelAds).GetField("DummyAdShow", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
            // With the switch on, the next frame draws the dummy ad. Its Close button raises
            // AdClosed a second time and hides the ad.
            Engine.Step();
            Assert.True(Host.Shows("Dordevel waz here"));
            Host.Click("Close");
            Assert.Equal(2, closed);
            Assert.False(Host.Shows("Dordevel waz here"));
        }
        finally
        {
            // The events are static, so the handlers are removed to keep the counts from reaching
            // later tests.
            DordevelAds.AdClosed -= onClosed;
            DordevelAds.ButtonLoaded -= onLoaded;
            DordevelAds.PushReceived -= onPushed;
        }
    }

    [Fact]
    public void StoreAnswersUnpaidAndGrantsOnlyWhatItProcesses()
    {
        Host.Load("Level1");
        var purchaser = Host.Find<Purchaser>();
        // Buying through the purchaser grants nothing and records PurchaseFail.
        purchaser.BuyProductID("crystals");
        Assert.Equal(0, PlayerInfo.Get(PlayerInfo.Param.Crystals));
        Assert.Contains("PurchaseFail", events);

        var crystals = new Product { definition = new ProductDefinition { id = "crystals" }, metadata = new ProductMetadata() };
        // ProcessPurchase is what grants: the crystals product adds 50 and records a transaction
        // for it.
        purchaser.ProcessPurchase(new PurchaseEventArgs(crystals));
        Assert.Equal(50, PlayerInfo.Get(PlayerInfo.Param.Crystals));
        Assert.Contains("transaction crystals", events);

        // The shop buys through the same store, so it is unpaid too.
        bool closed = false;
        // Events are cleared after the dialog opens, so PurchaseFail must come from the shop's own
        // click. CLOSE runs the callback passed to Show, and the balance stays at 50.
        ShopDialog.Show(() => closed = true, 0);
        Engine.Step();
        events.Clear();
        Host.Click(Localizator.s("crystals"));
        Assert.Contains("PurchaseFail", events);
        Host.Click(Localizator.s("CLOSE"));
        Assert.True(closed);
        Assert.Equal(50, PlayerInfo.Get(PlayerInfo.Param.Crystals));
    }

    [Fact]
    public void OwnedNoAdsStopsTheAdAndInitFailureOrRestoreChangesNothing()
    {
        Host.Load("Level1");
        var purchaser = Host.Find<Purchaser>();
        // Every product in Purchases.list is registered under its title, as consumable or
        // non-consumable by its flag.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (var purchase in Purchases.list)
            builder.AddProduct(purchase.title, purchase.consumable ? ProductType.Consumable : ProductType.NonConsumable, new IDs());
        // Owning no_ads at initialization stops ADS.admob.Show from printing ShowAd. Clearing
        // ownership and initializing again brings that line back.
        UnityPurchasing.owned.Add("no_ads");
        try
        {
            UnityPurchasing.Initialize(purchaser, builder);
        }
        finally
        {
            UnityPurchasing.owned.Clear();
        }
        Assert.DoesNotContain("ShowAd", Host.Log(() => ADS.admob.Show()));
        UnityPurchasing.Initialize(purchaser, builder);
        Assert.Contains("ShowAd", Host.Log(() => ADS.admob.Show()));

        // Restoring is reported as not supported on Linux and goes ahead on iPhone. The platform
        // is set back to Linux afterwards.
        Assert.Contains("Not supported", Host.Log(() => purchaser.RestorePurchases()));
        Application.platform = RuntimePlatform.IPhonePlayer;
        try
        {
            Assert.Contains("RestorePurchases continuing: True", Host.Log(() => purchaser.RestorePurchases()));
        }
        finally
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
        }

        // A failed initialization marks every product's price as -.
        purchaser.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
        Assert.All(Purchases.list, purchase => Assert.Equal("-", purchase.price));
        UnityPurchasing.Initialize(purchaser, builder);
    }

    [Fact]
    public void DordevelDebugLogsOnlyWhileLoggingIsOn()
    {
        // Logging is on when the test starts. Switched off, neither Log nor LogError writes
        // anything, and the finally block turns it back on for later tests.
        Assert.Contains("hello", Host.Log(() => Dordevel.Debug.Log("hello")));
        DordevelSettings.Logging = false;
        try
        {
            Assert.Equal("", Host.Log(() => { Dordevel.Debug.Log("hello"); Dordevel.Debug.LogError("oops"); }));
        }
        finally
        {
            DordevelSettings.Logging = true;
        }
    }

    [Fact]
    public void LevelBlocksAssetHoldsItsBlockList()
    {
        // CreateInstance gives an asset whose Blocks list is ready to take entries.
        var blocks = ScriptableObject.CreateInstance<LevelBlocks>();
        blocks.Blocks.Add(new LevelBlockData());
        Assert.Single(blocks.Blocks);
    }
}
