/*
 * Covers several shared helpers: a spline sampled and advanced by distance along its curve, a fade
 * component stepped by frame time, a generic object that switches itself on and off by camera
 * distance, virtual buttons read through the cross-platform input manager, and name lookups in a
 * hierarchy. The spline facts build their curves in memory through the Spline helper and need no
 * scene. The other facts call Play.FirstRun first and then advance time with Engine.Frame or
 * Play.Do, so each value they check is read after a known number of frames.
 */
using RALNEVAN.Basics;
using RALNEVAN.Generic;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.SpecialInput;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The rules the shared classes give every part: spline walk, fades, working state, virtual buttons, lookups.</summary>
    public class SharedTests
    {
        /// <summary>
        /// Adds the points in order and passes true only with the last one, so every curve in these
        /// facts is built through the same closing call to AddPoint.
        /// </summary>
        static GenericSplineFunction Spline(params Vector3[] points)
        {
            var spline = new GenericSplineFunction();
            for (int i = 0; i < points.Length; i++) spline.AddPoint(points[i], i == points.Length - 1);
            return spline;
        }

        [Fact]
        public void SplineIsWalkedByArcLengthAlongTheCurve()
        {
            // Three points on the x axis, 10 apart, make a straight run of length 20, so distance
            // 7 samples at x = 7 (to three decimals).
            GenericSplineFunction line = Spline(Vector3.zero, new Vector3(10, 0, 0), new Vector3(20, 0, 0));
            Assert.Equal(20f, line.TotalLength, 3);
            Assert.Equal(7f, line.GetPoint(7).x, 3);
            // Distances outside 0 to TotalLength clamp: -1 gives the first point and 25 gives the
            // last one, (20, 0, 0).
            Assert.Equal(Vector3.zero, line.GetPoint(-1));
            Assert.Equal(new Vector3(20, 0, 0), line.GetPoint(25));

            // a corner: the curve passes through the corner, its half way by length is on the mirror line, equal lengths give equal steps
            GenericSplineFunction corner = Spline(Vector3.zero, new Vector3(10, 0, 0), new Vector3(10, 0, 10));
            // A curve through all three points can be no shorter than the two 10-unit legs, so the
            // total must be at least 20; the upper bound of 22 allows for the rounding at the
            // corner.
            Assert.InRange(corner.TotalLength, 20f, 22f);
            // Half the measured length must land on the corner point (10, 0, 0) to one decimal,
            // which holds only if sampling is by length along the curve.
            Vector3 half = corner.GetPoint(corner.TotalLength / 2);
            Assert.Equal(10f, half.x, 1);
            Assert.Equal(0f, half.z, 1);
            // The first unit step and the tenth unit step cover the same chord length to one
            // decimal, so equal distances stay evenly spaced even where the curve starts to bend.
            Assert.Equal(Vector3.Distance(corner.GetPoint(0), corner.GetPoint(1)), Vector3.Distance(corner.GetPoint(9), corner.GetPoint(10)), 1);

            // After Clear, sampling any distance returns the zero vector instead of a point of the
            // old curve.
            corner.Clear();
            Assert.Equal(Vector3.zero, corner.GetPoint(3));
        }

        [Fact]
        public void SplineUpdateLoopsWhileUpdateUntilEndStopsAndRaisesEndStateUntilRestart()
        {
            GenericSplineFunction line = Spline(Vector3.zero, new Vector3(10, 0, 0), new Vector3(20, 0, 0));
            // Update wraps around the end: 15 and then 10 more on a length of 20 make 25, which
            // loops to 5, and EndState stays false.
            line.Update(15);
            line.Update(10);
            Assert.Equal(5f, line.ActualLength, 3);
            Assert.False(line.EndState);

            // UpdateUntilEnd goes from 5 to 15, which is short of the end; the next 10 would reach
            // 25, so it is held at 20 and EndState turns true.
            line.UpdateUntilEnd(10);
            Assert.False(line.EndState);
            line.UpdateUntilEnd(10);
            Assert.True(line.EndState);
            Assert.Equal(20f, line.ActualLength, 3);
            Assert.Equal(20f, line.GetActualPoint().x, 3);

            // Restart puts the walk back at the first point and clears EndState; ForceEnd then
            // raises EndState again without any further Update call.
            line.Restart();
            Assert.False(line.EndState);
            Assert.Equal(Vector3.zero, line.GetActualPoint());
            line.ForceEnd();
            Assert.True(line.EndState);
        }

        [Fact]
        public void FadeMovesBySpeedPerSecondAndStaysBetweenZeroAndOne()
        {
            Play.FirstRun("xvr5");
            Fadeable fade = new GameObject("Fade").AddComponent<Fadeable>();
            fade.fading = 0;
            fade.speed = 2;
            // The fade starts at 0 with speed 2 per second, and one frame brings it to 0.04, which
            // implies each Engine.Frame advances 0.02 s.
            Engine.Frame(() => fade.SetFadingByExternal(true));
            Assert.Equal(0.04f, fade.GetFading(), 4);
            // Thirty more frames would add 1.2, which would give 1.24, yet the value stops at
            // exactly 1; thirty frames with false remove more than 1 and the value stops at
            // exactly 0.
            for (int i = 0; i < 30; i++) Engine.Frame(() => fade.IncrementFading());
            Assert.Equal(1f, fade.GetFading());
            for (int i = 0; i < 30; i++) Engine.Frame(() => fade.SetFadingByExternal(false));
            Assert.Equal(0f, fade.GetFading());
        }

        [Fact]
        public void WorkingStateSwitchesTheObjectByItsDistanceToTheCamera()
        {
            Play.FirstRun("xvr5");
            GenericObjectBase far = new GameObject("Worker").AddComponent<GenericObjectBase>();
            // The object compares its distance to the camera against this threshold of 400 to
            // decide whether it stays active.
            far.manualWorkingDistance = 400;
            Camera camera = new GameObject("WorkCamera").AddComponent<Camera>();
            camera.tag = "MainCamera";
            // If WeAreTheMainCamera already has a camera, that camera is the one measured from, so
            // the new camera is used only when none exists.
            if (WeAreTheMainCamera.RealCamera) camera = WeAreTheMainCamera.RealCamera;
            // 500 ahead of the camera is beyond 400, so HandleWorkingState deactivates the object;
            // the call is made directly, so it still runs on the inactive object and switches it
            // back on at 150.
            far.transform.position = camera.transform.position + new Vector3(0, 0, 500);
            far.HandleWorkingState();
            Assert.False(far.gameObject.activeSelf);
            far.transform.position = camera.transform.position + new Vector3(150, 0, 0);
            far.HandleWorkingState();
            Assert.True(far.gameObject.activeSelf);
        }

        [Fact]
        public void VirtualButtonIsDownForOneFrameAndUpTheNext()
        {
            Play.FirstRun("xvr5");
            // Pressing Action makes the button both down and held in that same frame.
            Play.Do("press Action");
            Assert.True(RALNEVANCrossPlatformInputManager.GetButtonDown("Action"));
            Assert.True(RALNEVANCrossPlatformInputManager.GetButton("Action"));
            // One frame later both down and held read false and up reads true; after one more
            // frame up is false too, so each edge lasts exactly one frame.
            Play.Do("frames 1");
            Assert.False(RALNEVANCrossPlatformInputManager.GetButtonDown("Action"));
            Assert.False(RALNEVANCrossPlatformInputManager.GetButton("Action"));
            Assert.True(RALNEVANCrossPlatformInputManager.GetButtonUp("Action"));
            Play.Do("frames 1");
            Assert.False(RALNEVANCrossPlatformInputManager.GetButtonUp("Action"));

            // An axis value set on Input comes back through the manager unchanged.
            Input.SetAxis("Horizontal", -0.5f);
            Assert.Equal(-0.5f, RALNEVANCrossPlatformInputManager.GetAxis("Horizontal"));
        }

        [Fact]
        public void ChildLookupFindsDeepAndInactiveDescendantsAndContainersAreReused()
        {
            Play.FirstRun("xvr5");
            Transform targets = Play.Find("XGazeTargets").transform;
            Transform inner = new GameObject("Inner").transform;
            // Inner is placed two levels below targets, under XGazeTarget7, so the lookup has to
            // search past the direct children.
            inner.SetParent(targets.Find("XGazeTarget7"), false);
            Assert.Same(inner, BasicFunctions.GetTransformInChildsByName(targets, "Inner"));
            Assert.Same(targets.Find("XGazeTarget7").gameObject, BasicFunctions.GetGameObjectInChildsByName(targets, "XGazeTarget7"));
            // The name of the transform passed in is not matched, only the names of its
            // descendants, and an unknown name gives null.
            Assert.Null(BasicFunctions.GetTransformInChildsByName(targets, "XGazeTargets"));
            Assert.Null(BasicFunctions.GetGameObjectInChildsByName(targets, "Missing"));

            // An existing root object named Ground is returned as it is; an unknown name creates a
            // new object with no parent, and a second call returns that same object.
            Assert.Same(Play.Find("Ground"), BasicFunctions.CreateContainerIfNotExists("Ground"));
            GameObject made = BasicFunctions.CreateContainerIfNotExists("_TEST_CONTAINER");
            Assert.Null(made.transform.parent);
            Assert.Same(made, BasicFunctions.CreateContainerIfNotExists("_TEST_CONTAINER"));
        }
    }
}
