/*
 * Only one member, DTSweep, so the zero default of any field is that algorithm.
 */
namespace Poly2Tri
{
    public enum TriangulationAlgorithm
    {
        DTSweep,
    }
}
