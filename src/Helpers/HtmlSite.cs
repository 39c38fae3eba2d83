/*
 * Builds the HTML for the start page and the page-load error page by filling {%NAME%} tokens in
 * embedded resource templates. Each token is swapped with StringBuilder.Replace, which changes
 * every occurrence and leaves the text unchanged when a token is missing. Application facts come
 * from AppVer. Tokens named LNG_ take the translation whose key matches the token's inner text.
 */
using CefSharp.Wpf.Example.Extensions;
using CefSharp.Wpf.Example.Models;
using CefSharp.Wpf.Example.Properties;
using System;
using System.Net;
using System.Text;

namespace CefSharp.Wpf.Example.Helpers
{
    public static class HtmlSite
    {
        public static string GetStartSite()
        {
            StringBuilder stringBuilder = new StringBuilder(Resources.start_html);
            stringBuilder.Replace(@"{%APP_VER%}", AppVer.ApplicationVersion);
            // Booleans are lowered so the page gets true or false rather than True or False; for
            // example, IsFree set to true gives "true".
            stringBuilder.Replace(@"{%APP_IS_FREE%}", AppVer.IsFree.ToString().ToLower());
            // Both app-type tokens are filled with an empty string, and the numeric one with 0.
            string appType = "";
            stringBuilder.Replace(@"{%APP_TYPE%}", appType);
            stringBuilder.Replace(@"{%APP_TYPE_NAME%}", appType);
            string appTypeInt = 0.ToString();
            stringBuilder.Replace(@"{%APP_TYPE_INT%}", appTypeInt);
            stringBuilder.Replace(@"{%APP_NAME%}", AppVer.ApplicationName);
            stringBuilder.Replace(@"{%APP_URL%}", AppVer.ApplicationWebsiteUrl);
            stringBuilder.Replace(@"{%APP_URL_UPGRADE_INFO%}", AppVer.ApplicationUngradeInfoUrl);
            stringBuilder.Replace(@"{%APP_IS_NO_LOGO%}", AppVer.IsNoLogo.ToString().ToLower());

            stringBuilder.Replace(@"{%LNG_VER/APP%}", LangTexts.GetTranslateText(@"LNG_VER/APP"));
            stringBuilder.Replace(@"{%LNG_VER/SITE_DATABASE%}", LangTexts.GetTranslateText(@"LNG_VER/SITE_DATABASE"));
            stringBuilder.Replace(@"{%LNG_LICENSE/OWNER%}", LangTexts.GetTranslateText(@"LNG_LICENSE/OWNER"));
            stringBuilder.Replace(@"{%LNG_HTML/GOOD_MORNING%}", LangTexts.GetTranslateText(@"LNG_HTML/GOOD_MORNING"));
            stringBuilder.Replace(@"{%LNG_HTML/INSTRUCTIONAL_VIDEOS%}", LangTexts.GetTranslateText(@"LNG_HTML/INSTRUCTIONAL_VIDEOS"));
            stringBuilder.Replace(@"{%LNG_HTML/SEE_INSTRUCTIONAL_VIDEOS%}", LangTexts.GetTranslateText(@"LNG_HTML/SEE_INSTRUCTIONAL_VIDEOS"));
            stringBuilder.Replace(@"{%LNG_HTML/CREATE_NEW_PROJECT%}", LangTexts.GetTranslateText(@"LNG_HTML/CREATE_NEW_PROJECT"));
            stringBuilder.Replace(@"{%LNG_HTML/POSITIONING_SITE%}", LangTexts.GetTranslateText(@"LNG_HTML/POSITIONING_SITE"));
            stringBuilder.Replace(@"{%LNG_HTML/SHOW_MORE%}", LangTexts.GetTranslateText(@"LNG_HTML/SHOW_MORE"));
            stringBuilder.Replace(@"{%LNG_VERSION_LIMIT/LIMITED_NUMBER_OF_DIRECTORIES_BETTER_VERSION%}", LangTexts.GetTranslateText(@"LNG_VERSION_LIMIT/LIMITED_NUMBER_OF_DIRECTORIES_BETTER_VERSION"));

            return stringBuilder.ToString();
        }

        public static string GetOpenUrlErrorSite(string failedUrl, string errorText, string errorCode)
        {
            StringBuilder stringBuilder = new StringBuilder(Resources.error_html);
            // Values from the failed load are HTML-encoded, so a URL containing < or & shows as
            // text rather than being read as markup. The translated texts below are inserted as
            // they are.
            stringBuilder.Replace(@"{%FAILED_URL%}", WebUtility.HtmlEncode(failedUrl));
            stringBuilder.Replace(@"{%ERROR_TEXT%}", WebUtility.HtmlEncode(errorText));
            stringBuilder.Replace(@"{%ERROR_CODE%}", WebUtility.HtmlEncode(errorCode));

            // Replacement runs over the whole buffer in order, so a token's text that arrives
            // inside an earlier inserted value is replaced here too.
            stringBuilder.Replace(@"{%LNG_INFO/ERROR%}", LangTexts.GetTranslateText(@"LNG_INFO/ERROR"));
            stringBuilder.Replace(@"{%LNG_INFO/PAGE_COULD_NOT_BE_OPENED%}", LangTexts.GetTranslateText(@"LNG_INFO/PAGE_COULD_NOT_BE_OPENED"));
            

            return stringBuilder.ToString();
        }
    }
}
