/*
 * Holds a slide's name and scene index as two public string fields.
 */
namespace ElbeLia.ReviewComments;

public class SlideInfo
{
    public string name;
    public string sceneIndex;
}
