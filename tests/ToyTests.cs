/*
 * These tests check the toy shelf scene, using the AllToys list of toy names joined by '|', which
 * is set before start-up. Toys are dragged between the scroll list and the shelves, and a back
 * press keeps the placement and stores it. Returned toys go back into the list in a new order.
 */
using UnityEngine;
using Xunit;

public class ToyTests
{
    /// <summary>
    /// Path of the scroll list; each Content/N/icon entry is one toy in list order.
    /// </summary>
    private const string List = "main/ItemView/box1/ScrollRect";

    [Fact]
    public void ToysArePutOnTheShelvesKeptThereAndTakenBack()
    {
        using (Game game = new Game(before: () => PlayerPrefs.SetString("AllToys", "bear|duck|rabbit")))
        {
            game.Do("tap main/btn_doll");
            Assert.StartsWith("scene Dollmachine", game.Screen);
            Assert.Contains("button main/tip/btn_quit", game.Screen);
            Assert.Contains("image " + List + "/Content/0/icon: Image/Dollmachine/bear\n", game.Screen);
            Assert.Contains("image " + List + "/Content/2/icon: Image/Dollmachine/rabbit\n", game.Screen);
            Assert.DoesNotContain("main/shelves/", game.Screen);

            // The duck, at list index 1, goes to shelf 2; after back, it is saved as Toy1_Place
            // Shelves and its list entry disappears.
            game.Do("drag " + List + "/Content/1/icon main/shelves/2");
            game.Do("tap main/btn_back");
            Assert.Contains("image main/shelves/2: Image/Dollmachine/duck\n", game.Screen);
            Assert.DoesNotContain(List + "/Content/1/icon", game.Screen);
            Assert.Equal("Shelves", PlayerPrefs.GetString("Toy1_Place"));

            game.Do("drag " + List + "/Content/2/icon main/shelves/0");
            // Toys dragged back from the shelves re-enter the list in the order they return, so
            // the rabbit takes index 1 and the duck index 2.
            game.Do("drag main/shelves/0 " + List);
            game.Do("drag main/shelves/2 " + List);
            Assert.DoesNotContain("main/shelves/", game.Screen);
            Assert.Contains("image " + List + "/Content/1/icon: Image/Dollmachine/rabbit\n", game.Screen);
            Assert.Contains("image " + List + "/Content/2/icon: Image/Dollmachine/duck\n", game.Screen);
            game.Do("drag " + List + "/Content/2/icon main/shelves/1");
            game.Do("tap main/btn_back");
            Assert.Contains("image main/shelves/1: Image/Dollmachine/duck\n", game.Screen);
            Assert.Contains("image " + List + "/Content/1/icon: Image/Dollmachine/rabbit\n", game.Screen);
            Assert.DoesNotContain("main/shelves/0", game.Screen);
            // A back press right after a placement keeps the tip; the next back press closes it.
            Assert.Contains("button main/tip/btn_quit", game.Screen);
            game.Do("tap main/btn_back");
            Assert.DoesNotContain("main/tip", game.Screen);
        }
    }

    [Fact]
    public void OnlyAnUpwardDragFromTheListOntoAFreeShelfIsKept()
    {
        using (Game game = new Game(before: () => PlayerPrefs.SetString("AllToys", "bear|duck")))
        {
            game.Do("tap main/btn_doll");
            // A drag onto the list area or the back button leaves the toy in the list.
            game.Do("drag " + List + "/Content/0/icon main/ItemView");
            game.Do("drag " + List + "/Content/0/icon main/btn_back");
            Assert.Contains("image " + List + "/Content/0/icon: Image/Dollmachine/bear\n", game.Screen);
            game.Do("drag " + List + "/Content/0/icon main/shelves/1");
            // Shelf 1 is already taken by the bear, so the duck stays in the list.
            game.Do("drag " + List + "/Content/1/icon main/shelves/1");
            Assert.Contains("image main/shelves/1: Image/Dollmachine/bear\n", game.Screen);
            Assert.Contains("image " + List + "/Content/1/icon: Image/Dollmachine/duck\n", game.Screen);
        }
    }
}
