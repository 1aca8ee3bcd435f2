namespace AnimationOrTween
{
	/// <summary>
	/// Animation/tween event trigger types.
	/// </summary>

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
        /// <summary>
        /// These are appended after OnActivateFalse. Unity stores enums as integers, so inserting
        /// earlier would shift the saved values.
        /// </summary>
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
	}

	/// <summary>
	/// Direction an animation/tween will play in.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The values carry sign: -1 means reverse and 1 means forward.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Play condition criteria.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// Disable condition criteria.
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
