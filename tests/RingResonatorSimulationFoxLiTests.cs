/*
 * Runs RingResonatorSimulationFoxLi against light paths built from the stub host classes. The
 * first test hooks a path of six elements and checks which elements get their flag set and a
 * handler that refuses a locally polarized field. It then unhooks and checks that both are
 * released. The second test expects false when the path has no screen or detector. The third test
 * calls the handler directly and reads its private fields _newResultPower and _caPower by
 * reflection.
 */
using System;
using System.Reflection;
using VirtualLabAPI.Core.FieldRepresentations;
using VirtualLabAPI.Core.LightPath;
using Scenario507_Ring_Resonator;
using Xunit;

public class RingResonatorSimulationFoxLiTests
{
    /// <summary>
    /// Sets the single flag on the amplitude that the handler tests.
    /// </summary>
    static ComplexAmplitudeView Field(bool locallyPolarized)
    {
        return new ComplexAmplitudeView(new ComplexAmplitude(locallyPolarized));
    }

    [Fact]
    public void HookingReachesOnlyScreensAndDetectorsFedByAnActiveSourceAndUnhookingReleasesThem()
    {
        LightPathElement source = new LightPathElement(ElementType.Source, null);
        LightPathElement offSource = new LightPathElement(ElementType.Source, null);
        offSource.Active = false;
        LightPathElement[] hooked = { new LightPathElement(ElementType.Screen, source), new LightPathElement(ElementType.Detector, source) };
        LightPathElement[] untouched = { new LightPathElement(ElementType.Component, source), new LightPathElement(ElementType.Detector, offSource) };
        Lightpath lightpath = new Lightpath();
        foreach (LightPathElement element in new[] { source, offSource, hooked[0], hooked[1], untouched[0], untouched[1] })
            lightpath.Add(element);
        RingResonatorSimulationFoxLi foxLi = new RingResonatorSimulationFoxLi(lightpath);

        Assert.True(foxLi.subscribeTo_OrUnsubcribeFrom_NewDetectorResultEvent_Power(true));
        foreach (LightPathElement element in hooked)
        {
            Assert.True(element.UseForParameterRun);
            // Detect raises the event only when a handler is attached, so this throw shows that a
            // handler is hooked.
            Assert.Throws<ArgumentException>(() => element.Detect(Field(true)));
        }
        foreach (LightPathElement element in untouched)
        {
            Assert.False(element.UseForParameterRun);
            // No throw here shows that nothing was hooked on a component or on a detector fed by
            // the switched-off source.
            element.Detect(Field(true));
        }

        Assert.True(foxLi.subscribeTo_OrUnsubcribeFrom_NewDetectorResultEvent_Power(false));
        foreach (LightPathElement element in hooked)
        {
            Assert.False(element.UseForParameterRun);
            // After unhooking, the same field passes without a throw, so the handler is gone.
            element.Detect(Field(true));
        }
    }

    [Fact]
    public void HookingALightPathWithoutScreensOrDetectorsReturnsFalse()
    {
        Lightpath lightpath = new Lightpath();
        lightpath.Add(new LightPathElement(ElementType.Source, null));
        Assert.False(new RingResonatorSimulationFoxLi(lightpath).subscribeTo_OrUnsubcribeFrom_NewDetectorResultEvent_Power(true));
    }

    [Fact]
    public void HandlerKeepsAGloballyPolarizedFieldIgnoresOtherResultsAndRefusesALocallyPolarizedField()
    {
        RingResonatorSimulationFoxLi foxLi = new RingResonatorSimulationFoxLi(new Lightpath());
        // GetField returns null when no non-public instance field has that name, so renaming
        // either field makes GetValue throw NullReferenceException rather than fail an assertion.
        Func<string, object> read = name => typeof(RingResonatorSimulationFoxLi).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(foxLi);
        DetectorResultEventArgs args = new DetectorResultEventArgs { DetectorResult = new DetectorResult { Data = "no field" } };

        // Data that is not a ComplexAmplitudeView must pass without an exception.
        foxLi.onNewDetectorResult_Power(this, args);
        args.DetectorResult.Data = Field(true);
        Assert.Throws<ArgumentException>(() => foxLi.onNewDetectorResult_Power(this, args));
        // The refused field must leave the result flag unset.
        Assert.False((bool)read("_newResultPower"));

        ComplexAmplitudeView view = Field(false);
        args.DetectorResult.Data = view;
        foxLi.onNewDetectorResult_Power(this, args);
        Assert.True((bool)read("_newResultPower"));
        // Requires the stored amplitude to be the same object as the view's, not an equal copy.
        Assert.Same(view.ComplexAmplitude, read("_caPower"));
    }
}
