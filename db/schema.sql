-- The questionnaire's tables and the check-up system's tables, sequence and functions that
-- PageEditor reads and calls, in PostgreSQL. Loaded after stubs/OracleClient/OracleClient.sql.

create table q_page (
    id varchar(50) primary key, creator varchar(50), createtime timestamp, remark varchar(500),
    name varchar(500), state integer, code varchar(100), sort integer
);

create table q_module (
    id varchar(50) primary key, creator varchar(50), createtime timestamp, remark varchar(500),
    name varchar(500), state integer, code varchar(100), sort integer,
    pageid varchar(50)
);

create table q_group (
    id varchar(50) primary key, creator varchar(50), createtime timestamp, remark varchar(500),
    name varchar(500), state integer, code varchar(100), sort integer,
    pageid varchar(50), moduleid varchar(50)
);

create table q_item (
    id varchar(50) primary key, creator varchar(50), createtime timestamp, remark varchar(500),
    name varchar(500), state integer, code varchar(100), sort integer,
    pageid varchar(50), moduleid varchar(50), groupid varchar(50), type varchar(50),
    linkid varchar(50), condition varchar(500), titleinoneline integer, elementalign integer,
    value varchar(500)
);

create table q_element (
    id varchar(50) primary key, creator varchar(50), createtime timestamp, remark varchar(500),
    name varchar(500), state integer, code varchar(100), sort integer,
    pageid varchar(50), itemid varchar(50), type varchar(50), aideid varchar(50), value varchar(500)
);

create table q_aide (
    id varchar(50) primary key, creator varchar(50), createtime timestamp, remark varchar(500),
    key varchar(100), value varchar(4000)
);

create table q_main (
    id varchar(50) primary key, creator varchar(50), createtime timestamp, remark varchar(500),
    pageid varchar(50), cid integer, regid integer
);

-- A questionnaire's answers go with it.
create table q_result (
    id varchar(50) primary key, creator varchar(50), createtime timestamp, remark varchar(500),
    mainid varchar(50) references q_main (id) on delete cascade, pageid varchar(50),
    key varchar(100), value varchar(4000)
);

create table kh_photo (
    photo_id integer primary key, cid integer, photo bytea not null, create_by integer,
    modify_by integer, createtime timestamp, modifytime timestamp, use_state_id integer,
    photo_memo varchar(200)
);

create sequence seq_kh_photo;

-- A registration's occupational data; the codes are WZ_ZDB_IDs, harmfulfactors several joined by ';'.
create table kh_client_zyb (
    regid integer primary key, workyears varchar(20), harmfulyears varchar(20),
    workertype varchar(20), workshop varchar(20), industrytype varchar(20),
    harmfulfactors varchar(500)
);

-- Code lists: 10001 worker type, 10002 workshop, 10003 industry, 10004 harmful factor.
create table wz_zdb (
    wz_zdb_id varchar(20), wz_zdflb_id integer, name varchar(200),
    primary key (wz_zdflb_id, wz_zdb_id)
);

-- The check-up group a registration belongs to.
create table kh_group (group_id integer primary key, group_name varchar(200));
create table kh_reg_group (regid integer primary key, group_id integer references kh_group (group_id));

create function get_currentgroup_id(p_regid integer) returns integer
language sql as $$ select group_id from kh_reg_group where regid = p_regid $$;

create function get_currentgroup_name(p_id integer) returns varchar
language sql as $$ select group_name from kh_group where group_id = p_id $$;

-- Error texts by code, and the log of errors shown to a worker.
create table c_error (error_code varchar(100) primary key, error_string varchar(300));
create table c_error_log (error_code varchar(100), worker_id integer, logtime timestamp);

insert into c_error values
    ('1001', '照片插入失败'),
    ('1002', '未找到要修改的照片'),
    ('1003', '未找到要删除的照片');

create function c_error_get_string_and_ins_log(p_error_code varchar, p_worker_id integer, out p_error_string varchar)
language plpgsql as $$
begin
    p_error_string := coalesce((select error_string from c_error where error_code = p_error_code), p_error_code);
    insert into c_error_log values (p_error_code, p_worker_id, localtimestamp(0));
end $$;

create function ins_kh_photo(p_cid integer, p_photo bytea, p_create_by integer, p_use_state_id integer,
                             p_photo_memo varchar, out p_flag varchar)
language plpgsql as $$
begin
    insert into kh_photo (photo_id, cid, photo, create_by, modify_by, createtime, use_state_id, photo_memo)
    values (nextval('seq_kh_photo'), p_cid, p_photo, p_create_by, p_create_by, localtimestamp(0), p_use_state_id, p_photo_memo);
    p_flag := '0';
exception when others then
    p_flag := '1001';
end $$;

create function upd_kh_photo(p_cid integer, p_photo bytea, p_modify_by integer, out p_flag varchar)
language plpgsql as $$
begin
    update kh_photo set photo = p_photo, modify_by = p_modify_by, modifytime = localtimestamp(0) where cid = p_cid;
    p_flag := case when found then '0' else '1002' end;
end $$;

create function del_kh_photo(p_cid integer, out p_flag varchar)
language plpgsql as $$
begin
    delete from kh_photo where cid = p_cid;
    p_flag := case when found then '0' else '1003' end;
end $$;
