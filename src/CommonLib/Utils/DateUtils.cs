using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace CommonLib.Utils {
    /// <summary>
    ///     날짜 관련 도구 모음
    /// </summary>
    public class DateUtils {
        /// <summary>
        ///     서울 현재 시간을 구합니다. (NTP 서버 조회 방식)
        /// </summary>
        public static DateTime SeoulNow {
            // Any failure in DNS, the socket exchange or the time zone lookup falls back to the
            // local clock, which need not be Seoul time.
            get {
                try {
                    // NTP 서버 주소
                    var ntpServerHost = "time.windows.com";

                    // NTP 서버 IP 확인
                    var ntpServerAddress = Dns.GetHostAddresses(ntpServerHost)[0];

                    // NTP 서버와 연결
                    var endPoint = new IPEndPoint(ntpServerAddress, 123);

                    // NTP 요청 패킷 생성
                    var ntpData = new byte[48]; // NTP 패킷 크기
                    ntpData[0] = 0x1B; // LI(Leap indicator) Version(NTP버전) Mode(클라이언트)

                    // NTP 서버와 통신할 소켓 생성
                    using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp)) {
                        // Timeouts are in milliseconds; a lost UDP reply throws after one second
                        // and lands in the catch.
                        socket.SendTimeout = 1000;
                        socket.ReceiveTimeout = 1000;
                        socket.Connect(endPoint);

                        // NTP 요청 패킷 전송
                        socket.Send(ntpData);
                        // The reply overwrites the request buffer in place.
                        socket.Receive(ntpData);
                    }

                    // 받은 데이터 분석
                    var intPart = (ulong) ntpData[40] << 24 | (ulong) ntpData[41] << 16 | (ulong) ntpData[42] << 8 |
                                              ntpData[43];
                    // Bytes 40 to 47 are the server's transmit timestamp: whole seconds since the
                    // 1900 epoch, then a 32-bit binary fraction of a second.
                    var fractPart = (ulong) ntpData[44] << 24 | (ulong) ntpData[45] << 16 | (ulong) ntpData[46] << 8 |
                                              ntpData[47];

                    // Fraction to milliseconds: 0x80000000 * 1000 / 2^32 = 500 ms; multiplying
                    // before dividing keeps the precision.
                    var milliseconds = intPart * 1000ul + fractPart * 1000ul / 0x100000000ul;
                    var dateTime = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    dateTime = dateTime.AddMilliseconds((long) milliseconds);

                    // UTC 시간을 로컬 시간으로 변환
                    var timeZone = TimeZoneInfo.FindSystemTimeZoneById("Korea Standard Time");
                    // Korea Standard Time is a Windows zone id; where it is absent the lookup
                    // throws into the fallback.
                    return TimeZoneInfo.ConvertTimeFromUtc(dateTime, timeZone);
                } catch {
                    return DateTime.Now;
                }
            }
        }

        /// <summary>
        ///     년월 범위의 모든 월을 반복하여 확인합니다.
        /// </summary>
        /// <param name="startDate">시작일</param>
        /// <param name="endDate">종료일</param>
        /// <returns></returns>
        public static IEnumerable<DateTime> LoopMonthRange(DateTime startDate, DateTime endDate) {
            // Only year and month are compared, so days are ignored; AddMonths clamps to month end
            // and the clamped day carries on: Jan 31 gives Feb 28, then Mar 28. Empty when the
            // start month is after the end month.
            var curDate = startDate;

            while (string.Compare(string.Format("{0:yyyyMM}", curDate), string.Format("{0:yyyyMM}", endDate)) <= 0) {
                yield return curDate;

                curDate = curDate.AddMonths(1);
            }
        }
        
        /// <summary>
        ///     날짜 범위에서 DateTime 목록을 구합니다. (ex. 2024-06-30 ~ 2024-07-02 => ['2024-06-30', '2024-07-01', '2024-07-02'])
        /// </summary>
        /// <returns></returns>
        public List<DateTime> GetDateTimesByRanges(List<(DateTime, DateTime)> dateRanges) {
            // The HashSet drops days shared by overlapping ranges; time of day is kept, so the
            // same day at different times stays distinct. A range ending before it starts adds
            // nothing.
            var dates = new HashSet<DateTime>();
            
            foreach (var dateRange in dateRanges) {
                for (var date = dateRange.Item1; date <= dateRange.Item2; date = date.AddDays(1)) {
                    dates.Add(date);
                }
            }

            return dates.OrderBy(x => x).ToList();
        }

        /// <summary>
        ///     DateTime 목록에서 연속된 날짜 적용 날짜 범위 목록을 구합니다. (ex. ['2024-07-01', '2024-07-02', '2024-07-03', '2024-07-05', '2024-07-07', '2024-07-08'] => [('2024-07-01', '2024-07-03'), ('2024-07-05', '2024-07-5'), ('2024-07-07', '2024-07-08')
        /// </summary>
        /// <param name="dateTimes"></param>
        /// <returns></returns>
        public List<(DateTime, DateTime)> GetDateTimeRangesByList(List<DateTime> dateTimes) {
            // Expects dateTimes sorted ascending without duplicates; default(DateTime) marks that
            // no range is open.
            var result = new List<(DateTime, DateTime)>();
            var startDate = new DateTime();

            // dateTimes 순회하면서 연속된 날짜를 찾아 dateRanges 생성
            for (var i = 0; i < dateTimes.Count; i++) {
                var cur = dateTimes[i];
                // The last element gets default as next, which never equals cur plus one day, so
                // the final range always closes.
                var next = i != dateTimes.Count - 1 ? dateTimes[i + 1] : new DateTime();

                // 초기화되지 않았을경우
                if (startDate == new DateTime()) {
                    startDate = cur; // startDate 초기화
                }

                // Days 1, 2, 3, 5 yield (1, 3) and (5, 5); a lone date becomes a one-day range.
                if (next != cur.AddDays(1)) {
                    // 다음 날짜와의 차이가 1이 아닐 경우
                    result.Add((startDate, cur)); // 연속된 날짜 범위 추가
                    startDate = new DateTime(); // startDate 초기화
                }
            }

            return result;
        }
    }
}
