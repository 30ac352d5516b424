/*
 * Wraps the Helpshift SDK behind the support desk and FAQ entry points. Init installs the SDK only
 * once and only on mobile platforms. The other entry points call Init when the instance is still
 * null, so the first login or FAQ call can also do the setup. On non-mobile platforms Init returns
 * early, helpshiftSdk stays null and the entry points show nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class HelpShiftObject : Singleton<HelpShiftObject> {

	private Helpshift.HelpshiftSdk helpshiftSdk;
    
    public HelpShiftObject() {
	}
    
    public void Init()
    {
        // Editor and desktop runs skip setup entirely, which leaves helpshiftSdk null.
        if(!Application.isMobilePlatform)
        {
            return;
        }

        ArchLogger.Log("[Helpshift] Begin Initialize");

        // A second call keeps the existing instance instead of installing again.
        if (helpshiftSdk != null)
        {
            ArchLogger.Log("[Helpshift] Already initialized");
            return;
        }

        helpshiftSdk = Helpshift.HelpshiftSdk.getInstance();
        if (helpshiftSdk == null)
        {
            ArchLogger.Error("[Helpshift] Failed to retrieve helpshiftSdk Instance");
            return;
        }

        helpshiftSdk.install("YOUR_HELPSHIFT_API_KEY", "studio.helpshift.example", "YOUR_HELPSHIFT_APP_ID");
		ArchLogger.Log ("[Helpshift] End Intialize");
	}

    public void SetUserInfo(string id, string name, string email)
    {
		if (helpshiftSdk == null) {
            // 강제 초기화.
			Init();
		}
		ArchLogger.Log ("[Helpshift] Login: id {0}, name {1}, email {2}", id, name, email);
		helpshiftSdk?.login (id, name, email);
	}

	/**
	 * OnShowFAQs
	 */
	public void onShowFAQsClick() {
		if (helpshiftSdk == null) {
			Init();	
		}
		Debug.Log( "[Helpshift] onShowFAQsClick" );
		helpshiftSdk?.showFAQs();
	}

	/**
	 * OnShowConversatin
	 */
	public void onShowConversationClick() {
		if (helpshiftSdk == null) {
			Init();	
		}

		ArchLogger.Log( "[Helpshift] onShowConversationClick" );
		helpshiftSdk?.showConversation();
	}

	/**
	 * OnShowFAQSection
	 */
	public void onShowFAQSectionClick() {
		if (helpshiftSdk == null) {
			Init();	
		}

		ArchLogger.Log( "[Helpshift] onShowFAQSectionClick" );
		// The field is looked up by tag at click time, so the scene must hold an object tagged
		// faq_section_id that carries an InputField.
		GameObject inputFAQSectionIdField = GameObject.FindGameObjectWithTag ("faq_section_id");
		InputField input = inputFAQSectionIdField.GetComponent<InputField> ();
		try {
			// Convert.ToInt16 serves only as validation. Non-numeric text, or a number outside the
			// 16-bit range, throws, the catch logs it, and showFAQSection is skipped. The original
			// text, not the parsed value, is what gets passed on.
			Convert.ToInt16 (input.text);
			helpshiftSdk.showFAQSection (input.text);
		} catch (Exception e) {
            ArchLogger.Exception(e);
		}
	}

	public void onShowFAQSection(string sectionPublishId) {
		if (helpshiftSdk == null) {
			Init();	
		}
        ArchLogger.Log("[Helpshift] onShowFAQSection");
        try {
			helpshiftSdk.showFAQSection (sectionPublishId);
		} catch (Exception e) {
            ArchLogger.Exception(e);
		}
	}

	/**
	 * OnShowSingleFAQ
	 */
	public void onShowFAQClick() {
		if (helpshiftSdk == null) {
			Init();	
		}
		ArchLogger.Log( "[Helpshift] onShowFAQClick" );
		GameObject inputFAQIdField = GameObject.FindGameObjectWithTag ("faq_id");
		InputField input = inputFAQIdField.GetComponent<InputField> ();
		try {
			// This is the same check as the section field: the id must parse as a 16-bit integer
			// before it is forwarded as text.
			Convert.ToInt16 (input.text);
			helpshiftSdk.showSingleFAQ (input.text);
		} catch (Exception e) {
            ArchLogger.Exception(e);
		}
	}

	public void OnShowSingleFAQ(string publishId) {
		if (helpshiftSdk == null) {
			Init();	
		}
        ArchLogger.Log("[Helpshift] OnShowSingleFAQ: {0}", publishId);
        try {
			helpshiftSdk.showSingleFAQ (publishId);
		} catch (Exception e) {
            ArchLogger.Exception(e);
		}
	}

	public void onShowReviewReminderClick() {
		if (helpshiftSdk == null) {
			Init();	
		}
		helpshiftSdk?.showAlertToRateAppWithURL ("market://details?id=com.examplestudio.bs");
	}

}
