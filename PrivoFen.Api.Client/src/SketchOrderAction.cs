/*
 * Lists three actions on a sketch order: start, finish and reject.
 */
namespace PrivoFen.Api.Client
{
    public enum SketchOrderAction
    {
        Start,
        Finish,
        Reject
    }
}
