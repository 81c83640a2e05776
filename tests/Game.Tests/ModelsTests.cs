/*
 * A model passed to ChangeEventSource<Localization>.MaybeUpdate replaces the held Models.i18n only
 * when its version is higher. The change is then reported once: FireIfUpdated returns the model's
 * type and raises Localization.Changed, and the next call returns none. A listener added through
 * Models.AddListener hears the loaded model at once, then each fired type set that overlaps its
 * own, until it is removed.
 */
using System.Collections.Generic;
using drataVio.models;
using Xunit;

namespace Game.Tests
{
    public class ModelsTests
    {
        static Localization I18n(int version) => new Localization(new Dictionary<string, string>(), version);

        [Fact]
        public void OlderModelDoesNotReplaceNewerAndFireIfUpdatedReportsOnce()
        {
            var fired = 0;
            ChangeEventSource<Localization>.ChangeHandlerSimple onChanged = () => fired++;
            Localization.Changed += onChanged;
            // Subscribing can call the handler at once for the loaded model, so counting starts
            // only after it.
            fired = 0;
            var newer = I18n(1000001);
            ChangeEventSource<Localization>.MaybeUpdate(newer);
            // 1000000 is below the held 1000001, so newer stays in Models.i18n.
            ChangeEventSource<Localization>.MaybeUpdate(I18n(1000000));
            Assert.Same(newer, Models.i18n);
            Assert.Equal(Models.Types.i18n, ChangeEventSource<Localization>.FireIfUpdated());
            Assert.Equal(Models.Types.none, ChangeEventSource<Localization>.FireIfUpdated());
            Assert.Equal(1, fired);
            Localization.Changed -= onChanged;
        }

        [Fact]
        public void ListenerHearsItsTypesUntilRemoved()
        {
            ChangeEventSource<Localization>.MaybeUpdate(I18n(0));
            var heard = new List<Models.Types>();
            Models.ChangeHandler onChanged = heard.Add;
            Models.AddListener(Models.Types.i18n, onChanged);
            Assert.True(Assert.Single(heard).Has(Models.Types.i18n)); // a loaded model is reported at once
            // town shares no flag with i18n, so nothing is heard; the next call overlaps through
            // i18n and arrives whole, con included.
            Models.MaybeFire(Models.Types.town);
            Models.MaybeFire(Models.Types.i18n | Models.Types.con);
            Models.RemoveListener(onChanged);
            Models.MaybeFire(Models.Types.i18n);
            Assert.Equal(Models.Types.i18n | Models.Types.con, heard[1]);
            Assert.Equal(2, heard.Count);
        }
    }
}
