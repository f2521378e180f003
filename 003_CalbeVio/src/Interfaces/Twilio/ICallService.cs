/*
 * Contract for placing and managing voice calls: registering and unregistering with a JWT access
 * token, calling a number, hanging up, and accepting or declining calls. It also covers sending
 * digits, mute, hold and loudspeaker control, five audio switches (VAD, AEC, CNG, AGC, ANS),
 * output volume scaling, and registration and active-call status queries.
 */
using System;
using System.Threading.Tasks;

namespace CalbeVio.Interfaces.Twilio
{
    public  interface ICallService
    {
        void InitDelegate();

        void Register(String accessJwtToken);

        void UnRegister();

        void Call(String jwtToken, String publicNumber, String otherPartyNumber, String guid);

        void hangUp();

        Task<Int32> muteSession(Boolean micStatus);

        Int32 setLoudspeakerStatus(Boolean loudSpeakerStatus);

        Task<Int32> hold(Boolean holdCall);

        void acceptCall();

        void declineCall();

        void sendDigits(String code);

        void stopRinging();

        void enableVAD(Boolean state);

        void enableAEC(Boolean state);

        void enableCNG(Boolean state);

        void enableAGC(Boolean state);

        void enableANS(Boolean state);

        void setChannelOutputVolumeScaling(Int32 outputVolumeScaling);

        Boolean IsTwilioRegistered();

        Boolean IsTwilioRegUnregFailed();

        void IsJWTRefreshed(Boolean state);
        Boolean IsActiveCall();

    }
}
