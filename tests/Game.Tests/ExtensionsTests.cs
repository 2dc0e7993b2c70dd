/*
 * Tests LanConnectionInfo's parsing of a broadcast, FirstCharToUpper, and the tag search over a
 * transform's descendants.
 */
using UnityEngine;
using Xunit;

public class ExtensionsTests
{
    [Fact]
    public void BroadcastGivesAddressAfterLastColonAndPort()
    {
        // The address keeps only what follows its last colon, and the port is the number after the
        // last colon of the data.
        var info = new LanConnectionInfo("::ffff:192.168.1.20", "NetworkManager:localhost:7777");
        Assert.Equal("192.168.1.20", info.ipAddress);
        Assert.Equal(7777, info.port);
        Assert.Equal("local", info.name);

        // With no colon the address is kept whole, and a port that cannot be read gives 0.
        var bad = new LanConnectionInfo("host", "garbage");
        Assert.Equal("host", bad.ipAddress);
        Assert.Equal(0, bad.port);
    }

    [Fact]
    public void FirstCharToUpper()
    {
        Assert.Equal("Duel", "duel".FirstCharToUpper());
        // Empty and null strings come back unchanged.
        Assert.Equal("", "".FirstCharToUpper());
        Assert.Null(((string)null).FirstCharToUpper());
    }

    [Fact]
    public void FindsTaggedDescendantsDepthFirstParentExcluded()
    {
        StandIn.Reset();
        var root = new GameObject("root") { tag = "Gun" };
        var a = new GameObject("a") { tag = "Gun" };
        var b = new GameObject("b");
        var c = new GameObject("c") { tag = "Gun" };
        var d = new GameObject("d") { tag = "Gun" };
        a.transform.SetParent(root.transform);
        b.transform.SetParent(root.transform);
        c.transform.SetParent(a.transform);
        d.transform.SetParent(b.transform);

        // The order is depth-first: a, then a's child c, then d under the untagged b. The tagged
        // root itself is left out.
        Assert.Equal(new[] { a, c, d }, root.transform.FindObjectsWithTag("Gun"));
        Assert.Equal(a, root.transform.FindObjectWithTag("Gun"));
        Assert.Equal(d, b.transform.FindObjectWithTag("Gun"));
        Assert.Null(root.transform.FindObjectWithTag("Horse"));
        // A leaf has no descendants, so the result is empty.
        Assert.Empty(d.transform.FindObjectsWithTag("Gun"));
    }
}
