/*
 * Three link icon choices; None is 0, the enum default.
 */
namespace ElbeLia.AI.View;

public enum LinkIcon {
    None,
    Reset,
    Back,
}
