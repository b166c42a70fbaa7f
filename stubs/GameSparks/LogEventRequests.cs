// Stand-in for the game's generated GameSparks event requests (GameSparks SDK code generator): LogEventRequest_* with the event's attributes.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class LogEventRequest_LevelStart : GSTypedRequest<LogEventRequest_LevelStart, LogEventResponse>
    {
        public LogEventRequest_LevelStart() : base(".LogEventRequest")
        {
            request.Set("eventKey", "LevelStart");
        }
    }

    public class LogEventRequest_Stat : GSTypedRequest<LogEventRequest_Stat, LogEventResponse>
    {
        public LogEventRequest_Stat() : base(".LogEventRequest")
        {
            request.Set("eventKey", "Stat");
        }

        public LogEventRequest_Stat Set_Hits(long value)
        {
            return Set("Hits", value);
        }

        public LogEventRequest_Stat Set_Time(long value)
        {
            return Set("Time", value);
        }

        public LogEventRequest_Stat Set_Bites(long value)
        {
            return Set("Bites", value);
        }

        public LogEventRequest_Stat Set_Level(long value)
        {
            return Set("Level", value);
        }

        public LogEventRequest_Stat Set_Kills(long value)
        {
            return Set("Kills", value);
        }

        public LogEventRequest_Stat Set_Shots(long value)
        {
            return Set("Shots", value);
        }

        public LogEventRequest_Stat Set_Health(long value)
        {
            return Set("Health", value);
        }

        public LogEventRequest_Stat Set_Armshots(long value)
        {
            return Set("Armshots", value);
        }

        public LogEventRequest_Stat Set_Legshots(long value)
        {
            return Set("Legshots", value);
        }

        public LogEventRequest_Stat Set_Headshots(long value)
        {
            return Set("Headshots", value);
        }
    }

    public class LogEventRequest_CollectGrenade : GSTypedRequest<LogEventRequest_CollectGrenade, LogEventResponse>
    {
        public LogEventRequest_CollectGrenade() : base(".LogEventRequest")
        {
            request.Set("eventKey", "CollectGrenade");
        }
    }

    public class LogEventRequest_UseGrenade : GSTypedRequest<LogEventRequest_UseGrenade, LogEventResponse>
    {
        public LogEventRequest_UseGrenade() : base(".LogEventRequest")
        {
            request.Set("eventKey", "UseGrenade");
        }
    }

    public class LogEventRequest_CollectMedkit : GSTypedRequest<LogEventRequest_CollectMedkit, LogEventResponse>
    {
        public LogEventRequest_CollectMedkit() : base(".LogEventRequest")
        {
            request.Set("eventKey", "CollectMedkit");
        }
    }

    public class LogEventRequest_UseMedkit : GSTypedRequest<LogEventRequest_UseMedkit, LogEventResponse>
    {
        public LogEventRequest_UseMedkit() : base(".LogEventRequest")
        {
            request.Set("eventKey", "UseMedkit");
        }
    }

    public class LogEventRequest_BuyItemsPack : GSTypedRequest<LogEventRequest_BuyItemsPack, LogEventResponse>
    {
        public LogEventRequest_BuyItemsPack() : base(".LogEventRequest")
        {
            request.Set("eventKey", "BuyItemsPack");
        }
    }
}
