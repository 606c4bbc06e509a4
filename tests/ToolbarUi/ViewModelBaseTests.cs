/*
 * Exercises ViewModelBase through small subclasses. It covers stored properties read and written
 * with Get and Set, a calculated property tied to its inputs, a child change reaching the parent,
 * read-only mode, and concurrent writes and reads of the backing store. Two view models built on
 * the base are also checked. Bag exposes Set and Get by name, so tests can write and read any
 * property name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi.ViewModels;
using ZendaVo.Messaging.API.ServiceModel.Enumerations;
using Xunit;

namespace Tests.ToolbarUi
{
    public class ViewModelBaseTests
    {
        private class Sample : ViewModelBase
        {
            public int A { get => Get(0); set => Set(value); }
            public int B { get => Get(0); set => Set(value); }
            /// <summary>
            /// Sum is computed from A and B, and the two trailing lambdas name the inputs whose
            /// changes also raise a change for Sum.
            /// </summary>
            public int Sum => Get(() => A + B, () => A, () => B);
            public Inner Child { get => Get<Inner>(); set => Set(value); }
        }

        private class Inner : ViewModelBase
        {
            public int A { get => Get(0); set => Set(value); }
        }

        [Fact]
        public void Set_RaisesChange_AndCalculatedPropertyFollowsItsDependencies()
        {
            var vm = new Sample();
            var raised = new List<string>();
            vm.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            Assert.Equal(0, vm.Sum); // first read registers the dependencies
            vm.A = 2;
            vm.B = 3;
            Assert.Equal(5, vm.Sum);
            // Each input change raises its own name first and Sum right after it.
            Assert.Equal(new[] { "A", "Sum", "B", "Sum" }, raised);
        }

        [Fact]
        public void CalculatedProperty_EchoesItsNewResult()
        {
            var vm = new Sample();
            var echo = new Bag();
            // EchoTo writes each changed value into echo under the same name, including Sum's
            // recomputed result after A or B changes.
            vm.EchoTo(echo);
            Assert.Equal(0, vm.Sum);
            vm.A = 2;
            Assert.Equal(2, echo.Read("Sum"));
            vm.B = 3;
            Assert.Equal(5, echo.Read("Sum"));
        }

        private class Bag : ViewModelBase
        {
            public void Put(string name, object value) => Set(value, name);
            /// <summary>
            /// Reads the value stored under name, or null when nothing was stored.
            /// </summary>
            public object Read(string name) => Get((object)null, name);
        }

        [Fact]
        public async Task WorkerThreadSets_WhileAnotherThreadReads_LoseNoValue()
        {
            var misses = 0;
            // 200 rounds of 1000 writes give the reads many chances to meet a write in progress; a
            // Title read that misses its value, or a P entry missing afterwards, counts as a miss.
            for (var round = 0; round < 200; round++)
            {
                var vm = new Bag();
                vm.Put("Title", "kept");
                var worker = Task.Run(() => { for (var i = 0; i < 1000; i++) vm.Put("P" + i, i); });
                while (!worker.IsCompleted) if (!"kept".Equals(vm.Read("Title"))) misses++;
                await worker;
                misses += Enumerable.Range(0, 1000).Count(i => !i.Equals(vm.Read("P" + i)));
            }
            Assert.Equal(0, misses);
        }

        [Fact]
        public void ChildChange_ReachesParentReaction_AsDottedName()
        {
            var parent = new Sample { Child = new Inner() };
            var hits = 0;
            // React watches the path Child.A from the parent, so a change raised inside the child
            // must reach it.
            parent.React(() => parent.Child.A, () => hits++);
            parent.Child.A = 7;
            Assert.Equal(1, hits);
        }

        [Fact]
        public void ReadOnlyModel_RefusesChanges()
        {
            var vm = new Sample();
            vm.SetReadOnly();
            Assert.Throws<InvalidOperationException>(() => vm.A = 1);
        }

        [Fact]
        public void ExpiryDate_IncrementCommands_WrapAtTheBounds()
        {
            // Starts at 12:00; IncHour wraps the shown hour to 1 and DecMinute wraps 0 to 59, yet
            // GetDateAndTime gives 13:59 on the same day, so the wraps move neither the day nor
            // the afternoon.
            var vm = new ExpiryDateViewModel(new DateTime(2030, 5, 1, 12, 0, 0));
            Assert.Equal(12, vm.Hour);
            vm.IncHourCmd.Execute(null);
            Assert.Equal(1, vm.Hour);
            vm.DecMinuteCmd.Execute(null);
            Assert.Equal(59, vm.Minute);
            // The command parameter is the text True.
            vm.OpenHourPickerCmd.Execute("True");
            Assert.True(vm.ShowHourPickers);
            Assert.Equal(new DateTime(2030, 5, 1, 13, 59, 0), vm.GetDateAndTime());
        }

        [Fact]
        public void TrackingStatus_ComesFromTheStatusTable()
        {
            // Called before Status is read; ACTIVE maps to its localized resource string, while
            // PRECREATE and N come out as fixed text.
            UniversalConverter.Initialize();
            var info = new TrackingInformation { StatusEnum = MessageStatusEnum.ACTIVE };
            Assert.Equal(MelraRiaResources.Instance[MelraRiaResourceKey.Pellemex.ACTIVE], info.Status);
            info.StatusEnum = MessageStatusEnum.PRECREATE;
            Assert.Equal("PreCreate", info.Status);
            info.StatusEnum = MessageStatusEnum.N;
            Assert.Equal("N", info.Status);
        }
    }
}
