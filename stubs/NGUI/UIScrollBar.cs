// Stand-in for NGUI's UIScrollBar: a progress bar that stands for a scroll view's position.
public class UIScrollBar : UIProgressBar
{
}
