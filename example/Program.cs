// Does the host's part: builds a light path, hooks the class onto it, hands results, unhooks.
using System;
using VirtualLabAPI.Core.FieldRepresentations;
using VirtualLabAPI.Core.LightPath;
using Scenario507_Ring_Resonator;

class Program
{
    /// <summary>
    /// Shared by Main and Hook, so Hook can list the same six elements that Main adds.
    /// </summary>
    static Lightpath lightpath = new Lightpath();

    /// <summary>
    /// Prints what the subscribe or unsubscribe call returns, then the type and UseForParameterRun
    /// flag of indices 0 to 5. The bound 6 matches the six elements Main adds; a higher index would
    /// throw from the list indexer in GetLPEForGivenIndex.
    /// </summary>
    static void Hook(RingResonatorSimulationFoxLi foxLi, bool subscribe)
    {
        Console.WriteLine("hook " + subscribe + " returns " + foxLi.subscribeTo_OrUnsubcribeFrom_NewDetectorResultEvent_Power(subscribe));
        for (int i = 0; i < 6; i++)
            Console.WriteLine("  " + i + " " + lightpath.GetLPEForGivenIndex(i).Type + " UseForParameterRun " + lightpath.GetLPEForGivenIndex(i).UseForParameterRun);
    }

    static void Main()
    {
        LightPathElement source = new LightPathElement(ElementType.Source, null);
        LightPathElement offSource = new LightPathElement(ElementType.Source, null);
        // With Input null, this element ends its own chain, so IsLPEConnectedToActiveSource is
        // false for it and for the detector it feeds.
        offSource.Active = false;
        LightPathElement screen = new LightPathElement(ElementType.Screen, source);
        LightPathElement detector = new LightPathElement(ElementType.Detector, source);
        // The order fixes the indices that Hook prints: 0 source, 1 screen, 2 detector, 3
        // component, 4 switched-off source, 5 detector on that source.
        foreach (LightPathElement element in new[] { source, screen, detector, new LightPathElement(ElementType.Component, source), offSource, new LightPathElement(ElementType.Detector, offSource) })
            lightpath.Add(element);
        RingResonatorSimulationFoxLi foxLi = new RingResonatorSimulationFoxLi(lightpath);
        Hook(foxLi, true);

        screen.Detect(new ComplexAmplitudeView(new ComplexAmplitude(false)));
        detector.Detect("no field");
        // Printed only if neither Detect call threw.
        Console.WriteLine("globally polarized field and a result that is no field: taken");
        try
        {
            detector.Detect(new ComplexAmplitudeView(new ComplexAmplitude(true)));
        }
        catch (ArgumentException e)
        {
            Console.WriteLine("locally polarized field: " + e.Message);
        }
        Hook(foxLi, false);

        Lightpath empty = new Lightpath();
        empty.Add(source);
        // The path holds only a source, so there is nothing to hook onto.
        Console.WriteLine("no screens or detectors: " + new RingResonatorSimulationFoxLi(empty).subscribeTo_OrUnsubcribeFrom_NewDetectorResultEvent_Power(true));
    }
}
