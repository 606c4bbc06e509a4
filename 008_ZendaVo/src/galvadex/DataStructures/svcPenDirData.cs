/*
 * Describes a pen directory entry and derives the URLs of its image assets from homeUrl and code.
 */
using System;
using System.Collections.Generic;


namespace galvadex.DataStructures
{
    public class svcPenDirData
    {
        public class PenInfo
        {
            public string guid { get;set;}
            public string code {get;set;}
            public string name {get;set;}
            public int certificationLevel {get;set;}
            public string homeUrl {get;set;}
            public string servicesUrl {get;set;}
            public bool allowSSO {get;set;} 

            /// <summary>
            /// Each URL is homeUrl, then a slash only if homeUrl lacks a trailing one, then an
            /// _assets path. With code "c", homeUrl "h" and "h/" both give
            /// "h/_assets/penIcon64x_c.png". The poweredBy path does not use code. homeUrl must not
            /// be null, since EndsWith is called on it.
            /// </summary>
            public Dictionary<string, string> GetImages(string imageUrlBase)
            {
                return new Dictionary<string, string> 
                { 
                    { "logo64", String.Format("{0}{1}_assets/penIcon64x_{2}.png", homeUrl, homeUrl.EndsWith("/") ? "" : "/", code) }, 
                    { "logo24", String.Format("{0}{1}_assets/penIcon24x_{2}.gif", homeUrl, homeUrl.EndsWith("/") ? "" : "/", code) }, 
                    { "banner", String.Format("{0}{1}_assets/banner_{2}.jpg", homeUrl, homeUrl.EndsWith("/") ? "" : "/", code) }, 
                    { "favIcon", String.Format("{0}{1}_assets/favIcon_{2}.ico", homeUrl, homeUrl.EndsWith("/") ? "" : "/", code) }, 
                    { "poweredBy", String.Format("{0}{1}_assets/images/poweredBy.gif", homeUrl, homeUrl.EndsWith("/") ? "" : "/", code) } 
                };
            }
        }
    
    }
}
