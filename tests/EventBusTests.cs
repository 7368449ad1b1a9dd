/*
 * Raising Ping with 7 and "x" must return 0 and reach the waiter's private Ping, even though a
 * plain object is also registered; an event nobody registered returns -1.
 */
using Xunit;

public class EventBusTests {
    class Waiter {
        public string got;
        private void Ping(int number, string text) { got = number + text; }
    }

    [Fact]
    public void EventCallsTheNamedMethodOfEachWaiter() {
        Game.ClearEvents();
        Waiter waiter = new Waiter();
        CEvent.Registry(new object(), "Ping");
        CEvent.Registry(waiter, "Ping");
        Assert.Equal(0, CEvent.Event("Ping", 7, "x"));
        Assert.Equal("7x", waiter.got);
        Assert.Equal(-1, CEvent.Event("Nobody"));
    }
}
