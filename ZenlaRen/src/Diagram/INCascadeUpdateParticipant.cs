namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Participants are notified in two ways: CascadeUpdate when the object starts the update, and
	/// OnCascadeUpdate when another object passes the update on.
	/// </summary>
	internal interface INCascadeUpdateParticipant 
	{
		/// <summary>
		/// Handler for the external process update. The derived object 
		/// is called otherwise (i.e. by child object).
		/// <seealso cref="NTextBorderObject" path="OnCascadeUpdate"/>
		/// </summary>
		/// <param name="updateInfo"></param>
		void OnCascadeUpdate(NCascadeUpdateInfo updateInfo);

		/// <summary>
		/// Hanler for the internal process update. Is called when the 
		/// derived object is an initiator of the current event process. 
		/// Part of the external call logic is hidden in this call. 
		/// Distinction from the OnUpdate method is necessary for 
		/// update restoration with minimal complexity of logic control. 
		/// Derived object calls event-handler (OnCascadeUpdate) 
		/// in circle [by parent/child] with no arguments.
		/// </summary>
		/// <param name="updateInfo"></param>
		void CascadeUpdate(NCascadeUpdateInfo updateInfo);

		/// <summary>
		/// Prepares to cascade updating. Is called by the observer
		/// </summary>
		void StartCascadeUpdate();

		/// <summary>
		/// Suspends/resumes cascade updating via setting "suspend" flag
		/// </summary>
		/// <param name="bSuspend">If true, suspends calculations</param>
		void SuspendCascadeUpdate(bool bSuspend);
	}
}
