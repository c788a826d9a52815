// Stand-in for the native store-review plugin: counts the review prompts asked for.
public static class NativeReviewRequest
{
	public static int Requests { get; private set; }

	public static void RequestReview() { Requests++; }
}
