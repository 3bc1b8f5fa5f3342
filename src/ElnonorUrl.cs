/**
 * This class maintains all kinds of url's used in this project
 * 
 */
using System;
using UnityEngine;

/// <summary>
/// Holds only compile-time string constants. Several end in a query parameter with no value, which
/// the caller appends.
/// </summary>
public class ElnonorUrl
{

    public const string ELNONOR_BASE_ADS_IMAGE_URL = "http://www.promo-content.example/app_content_v4/promotion/appsdialog/LargeAdsPromo/";
    public const string	ELNONOR_PROMO_XML_URL = "http://www.promo-content.example/app_content_v4/promotion/appsdialog/LargeAdsPromo/getPromoDetails.xml";
    public const string GAME_CODE = "JumpingHillClimb";

    /// <summary>
    /// GAME_CODE is joined at compile time, giving the same text as ELNONOR_SUBMIT_SCORE_LINK with
    /// the game code already added.
    /// </summary>
    public const String ELNONOR_TOP_TEN_SCORER = "http://www.scores-server.example/score/TopTenScore.aspx?mode=1&ecount=10&order=desc&Gamecode=" + ElnonorUrl.GAME_CODE; //score
    public const String ELNONOR_URL_FLAG = "http://www.scores-server.example/CountryFlag/Getflag.aspx?country=";
    public const String ELNONOR_SUBMIT_SCORE_LINK = "http://www.scores-server.example/score/TopTenScore.aspx?mode=1&ecount=10&order=desc&Gamecode="; //score
    public const String ELNONOR_URL_CHECK_STATUS_OF_APP = "http://www.scores-server.example/adsserver/get_ads_visibility_status.php?urlversion=1&p="; //score



}
