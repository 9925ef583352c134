/*
 * Video reference: a Guid Id and a Url string.
 */
using System;

namespace TelvaLin.Coach.Data.Domain
{
    public class Video
    {
        public Guid Id { get; set; }
        public string Url { get; set; }
    }
}
